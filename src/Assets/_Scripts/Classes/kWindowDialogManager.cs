/*
 * Builds each dialog the first time it is asked for, shows it if it is not already enabled, and
 * routes its button presses back into quitting, scene navigation, related-scene opening, URL
 * opening or replaying a scene request. Each dialog is a kWindowDialog component added to this
 * object's GameObject and passed to k.windowManager.AddWindow. It is also appended to
 * windowDialogs so GetWindowDialog can find it by id, and its texts come from SetupMessages. The
 * Show methods store context (related, premiumOpenMode, premiumOpenParams, the premium URL,
 * remaining count and reset date) that ProcessButtonPress, SetupMessages and
 * ExecuteQueuedSceneStartRequest read later. The register-account dialog raises a flag, so each
 * regain of application focus replays the stored scene request until OnWindowDialogClosed reports
 * that dialog closed.
 */
using System;
using Boo.Lang.Runtime;
using LitJson;
using UnityEngine;

[Serializable]
public class kWindowDialogManager : kAsset
{
	private kWindowDialog quitDialog;
	private kWindowDialog loadFailedDialog;
	private kWindowDialog openRelatedDialog;
	private kWindowDialog backToMenu3DDialog;
	private kWindowDialog accessForbiddenDialog;
	private kWindowDialog navigateToMenu3DDialog;
	private kWindowDialog narrationLoadingDialog;
	private kWindowDialog unknownErrorContactDialog;
	private kWindowDialog bigScreenDialog;
	private kWindowDialog bigScreenStudentDialog;
	private kWindowDialog bigScreenFreeUserDialog;
	private kWindowDialog bigScreenBookLicenceDialog;
	private kWindowDialog galvodexFreeLimitReachedDialog;
	private kWindowDialog galvodexOpenPremiumContentDialog;
	private kWindowDialog galvodexRegisterNewAccountDialog;
	/// <summary>
	/// Dialogs in creation order, grown by one entry each time a Show method creates a dialog;
	/// GetWindowDialog searches this array rather than the individual fields.
	/// </summary>
	private kWindowDialog[] windowDialogs;
	private kAnimationPlayer narrAnimPlayer;
	/// <summary>
	/// Premium URL opened by the yes button of both premium dialogs; it is overwritten on every
	/// call of either Show method, so the most recent caller's URL wins.
	/// </summary>
	private string galvodexPremiumAccountUrl;
	/// <summary>
	/// How the stored scene request continues, read both by the open-premium "no" branch and by
	/// ExecuteQueuedSceneStartRequest; both dispatch on the same four modes.
	/// </summary>
	private SceneOpenMode premiumOpenMode;
	private object[] premiumOpenParams;
	private RelatedStruct related;
	private string relatedStartButton;
	private object[] menu3dParams;
	/// <summary>
	/// True from showing the register dialog until OnWindowDialogClosed receives its id; while
	/// true, every regained focus replays the stored scene request.
	/// </summary>
	private bool waitForFocusRegisterDialog;
	/// <summary>
	/// Substituted into the open-premium message by SetupMessages, so it must be set before that
	/// call; for example 3 becomes the text "3".
	/// </summary>
	private int galvodexApiRemainingSceneNumber;
	private string galvodexApiRemainingResetDate;

	/// <summary>
	/// Arrays and strings start empty rather than null, so GetWindowDialog can loop and AddArrays
	/// can append before any dialog exists.
	/// </summary>
	public kWindowDialogManager()
	{
		windowDialogs = new kWindowDialog[0];
		galvodexPremiumAccountUrl = string.Empty;
		premiumOpenMode = SceneOpenMode.Default;
		relatedStartButton = string.Empty;
		menu3dParams = new object[0];
		galvodexApiRemainingResetDate = string.Empty;
	}

	public override void Initialize()
	{
		// Update, OnControlButtonClick and OnLanguageChanged do nothing until this flag is set.
		initialized = true;
	}

	public override void Update()
	{
		// GetKeyDown is true only on the frame the key goes down, so one press starts one
		// quit-request coroutine.
		if (initialized && Input.GetKeyDown(KeyCode.Escape))
		{
			StartCoroutine(k.service.ApplicationQuitRequest(ApplicationQuitEvent.EscapeKeyCode));
		}
	}

	/// <summary>
	/// Linear search over windowDialogs by windowId; returns the first match in creation order, or
	/// null if no dialog with that id has been created yet.
	/// </summary>
	public virtual kWindowDialog GetWindowDialog(string _windowId)
	{
		for (int num = 0; num < windowDialogs.Length; num++)
		{
			if (kUtils.StringsEqual(_windowId, windowDialogs[num].windowId))
			{
				return windowDialogs[num];
			}
		}
		return null;
	}

	public virtual void ShowGalvodexFreeLimitReachedDialog(string _limitResetDate, string _premiumUrl)
	{
		// Unity's bool conversion is false for a missing or destroyed component, so a destroyed
		// dialog is built again and appended again.
		if (!galvodexFreeLimitReachedDialog)
		{
			galvodexFreeLimitReachedDialog = ((Component)this).gameObject.AddComponent<kWindowDialog>();
			galvodexFreeLimitReachedDialog.windowId = kConstants.WDIALOG_GALVODEX_FREE_LIMIT_REACHED;
			galvodexFreeLimitReachedDialog.SetMinWidth(350);
			galvodexFreeLimitReachedDialog.SetClosable(true);
			k.windowManager.AddWindow(galvodexFreeLimitReachedDialog);
			// The URL and reset date are stored before SetupMessages because it substitutes the
			// date into the message; setting them after would show the previous date.
			galvodexPremiumAccountUrl = _premiumUrl;
			galvodexApiRemainingResetDate = _limitResetDate;
			SetupMessages(kConstants.WDIALOG_GALVODEX_FREE_LIMIT_REACHED, galvodexFreeLimitReachedDialog);
			windowDialogs = (kWindowDialog[])(object)RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, (Array)new kWindowDialog[1] { galvodexFreeLimitReachedDialog });
		}
		else
		{
			// An existing dialog still gets the new URL and date, and its text is rebuilt so the
			// date placeholder reflects this call.
			galvodexPremiumAccountUrl = _premiumUrl;
			galvodexApiRemainingResetDate = _limitResetDate;
			SetupMessages(kConstants.WDIALOG_GALVODEX_FREE_LIMIT_REACHED, galvodexFreeLimitReachedDialog);
		}
		// Calling this while the dialog is already enabled only refreshes its text and stored
		// values without showing it again.
		if (!((Behaviour)galvodexFreeLimitReachedDialog).enabled)
		{
			galvodexFreeLimitReachedDialog.ShowDialog();
		}
	}

	public virtual void ShowGalvodexOpenPremiumContentDialog(object[] _params, int _remaining, string _premiumUrl, SceneOpenMode _openMode)
	{
		if (!galvodexOpenPremiumContentDialog)
		{
			galvodexOpenPremiumContentDialog = ((Component)this).gameObject.AddComponent<kWindowDialog>();
			galvodexOpenPremiumContentDialog.windowId = kConstants.WDIALOG_GALVODEX_OPEN_PREMIUM;
			galvodexOpenPremiumContentDialog.SetMinWidth(350);
			galvodexOpenPremiumContentDialog.SetClosable(true);
			k.windowManager.AddWindow(galvodexOpenPremiumContentDialog);
			galvodexPremiumAccountUrl = _premiumUrl;
			// Stored before SetupMessages so the remaining-scene placeholder in the message is
			// replaced with this call's count.
			galvodexApiRemainingSceneNumber = _remaining;
			SetupMessages(kConstants.WDIALOG_GALVODEX_OPEN_PREMIUM, galvodexOpenPremiumContentDialog);
			windowDialogs = (kWindowDialog[])(object)RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, (Array)new kWindowDialog[1] { galvodexOpenPremiumContentDialog });
		}
		else
		{
			galvodexPremiumAccountUrl = _premiumUrl;
			galvodexApiRemainingSceneNumber = _remaining;
			SetupMessages(kConstants.WDIALOG_GALVODEX_OPEN_PREMIUM, galvodexOpenPremiumContentDialog);
		}
		// Mode and params are stored on every call, whether or not the dialog is already shown,
		// and are consumed by the "no" button in ProcessButtonPress.
		premiumOpenMode = _openMode;
		premiumOpenParams = _params;
		// _params must hold at least one element. A RelatedStruct in slot 0 marks a related-scene
		// request; anything else keeps the whole array as menu params and clears the related
		// context.
		if (!RuntimeServices.EqualityOperator(_params[0] as RelatedStruct, null))
		{
			// This branch keeps relatedStartButton from whatever set it last.
			related = (RelatedStruct)RuntimeServices.Coerce(_params[0], typeof(RelatedStruct));
			menu3dParams = new object[0];
		}
		else
		{
			menu3dParams = _params;
			related = null;
			relatedStartButton = string.Empty;
		}
		if (!((Behaviour)galvodexOpenPremiumContentDialog).enabled)
		{
			galvodexOpenPremiumContentDialog.ShowDialog();
		}
	}

	public virtual void ShowGalvodexRegisterNewAccountDialog(object[] _params, SceneOpenMode _openMode)
	{
		if (!galvodexRegisterNewAccountDialog)
		{
			galvodexRegisterNewAccountDialog = ((Component)this).gameObject.AddComponent<kWindowDialog>();
			galvodexRegisterNewAccountDialog.windowId = kConstants.WDIALOG_GALVODEX_REGISTER_ACCOUNT;
			galvodexRegisterNewAccountDialog.SetMinWidth(350);
			galvodexRegisterNewAccountDialog.SetClosable(true);
			k.windowManager.AddWindow(galvodexRegisterNewAccountDialog);
			SetupMessages(kConstants.WDIALOG_GALVODEX_REGISTER_ACCOUNT, galvodexRegisterNewAccountDialog);
			windowDialogs = (kWindowDialog[])(object)RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, (Array)new kWindowDialog[1] { galvodexRegisterNewAccountDialog });
		}
		// Mode and params replace any earlier stored request, so the request replayed on regained
		// focus is the one passed here.
		premiumOpenMode = _openMode;
		premiumOpenParams = _params;
		if (!((Behaviour)galvodexRegisterNewAccountDialog).enabled)
		{
			// The flag is raised only when the dialog actually opens; a repeated call while it is
			// visible just updates the stored request.
			waitForFocusRegisterDialog = true;
			galvodexRegisterNewAccountDialog.ShowDialog();
		}
	}

	public virtual void ShowNarrationLoadingDialog(kAnimationPlayer _narrAnimPlayer)
	{
		// Stored on every call, even while the dialog is open, so the yes button acts on the most
		// recent player.
		narrAnimPlayer = _narrAnimPlayer;
		if (!narrationLoadingDialog)
		{
			narrationLoadingDialog = ((Component)this).gameObject.AddComponent<kWindowDialog>();
			narrationLoadingDialog.windowId = kConstants.WDIALOG_NARRATION_LOADING_WINDOW;
			narrationLoadingDialog.SetMinWidth(350);
			k.windowManager.AddWindow(narrationLoadingDialog);
			SetupMessages(kConstants.WDIALOG_NARRATION_LOADING_WINDOW, narrationLoadingDialog);
			windowDialogs = (kWindowDialog[])(object)RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, (Array)new kWindowDialog[1] { narrationLoadingDialog });
		}
		if (!((Behaviour)narrationLoadingDialog).enabled)
		{
			narrationLoadingDialog.ShowDialog();
		}
	}

	public virtual void ShowQuitWindowDialog()
	{
		if (!quitDialog)
		{
			quitDialog = ((Component)this).gameObject.AddComponent<kWindowDialog>();
			quitDialog.windowId = kConstants.WDIALOG_QUITWINDOW;
			k.windowManager.AddWindow(quitDialog);
			SetupMessages(kConstants.WDIALOG_QUITWINDOW, quitDialog);
			windowDialogs = (kWindowDialog[])(object)RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, (Array)new kWindowDialog[1] { quitDialog });
		}
		if (!((Behaviour)quitDialog).enabled)
		{
			quitDialog.ShowDialog();
		}
	}

	public virtual void ShowBackToMenu3DWindowDialog()
	{
		if (!backToMenu3DDialog)
		{
			backToMenu3DDialog = ((Component)this).gameObject.AddComponent<kWindowDialog>();
			backToMenu3DDialog.windowId = kConstants.WDIALOG_BACK_TO_MENU3D_WINDOW;
			k.windowManager.AddWindow(backToMenu3DDialog);
			SetupMessages(kConstants.WDIALOG_BACK_TO_MENU3D_WINDOW, backToMenu3DDialog);
			windowDialogs = (kWindowDialog[])(object)RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, (Array)new kWindowDialog[1] { backToMenu3DDialog });
		}
		if (!((Behaviour)backToMenu3DDialog).enabled)
		{
			backToMenu3DDialog.ShowDialog();
		}
	}

	public virtual void ShowNavigateToMenu3DDialog()
	{
		if (!navigateToMenu3DDialog)
		{
			navigateToMenu3DDialog = ((Component)this).gameObject.AddComponent<kWindowDialog>();
			navigateToMenu3DDialog.windowId = kConstants.WDIALOG_NAVIGATE_TO_MENU3D_WINDOW;
			k.windowManager.AddWindow(navigateToMenu3DDialog);
			SetupMessages(kConstants.WDIALOG_NAVIGATE_TO_MENU3D_WINDOW, navigateToMenu3DDialog);
			windowDialogs = (kWindowDialog[])(object)RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, (Array)new kWindowDialog[1] { navigateToMenu3DDialog });
		}
		if (!((Behaviour)navigateToMenu3DDialog).enabled)
		{
			navigateToMenu3DDialog.ShowDialog();
		}
	}

	public virtual void ShowOpenRelatedDialog(RelatedStruct _related)
	{
		// Passes an empty start button, which flows unchanged into DoExecuteRelated or the
		// access-manager request.
		ShowOpenRelatedDialog(_related, string.Empty);
	}

	public virtual void ShowOpenRelatedDialog(RelatedStruct _related, string _startButton)
	{
		// The related context is replaced before the dialog is shown, so a visible dialog acts on
		// the newest related item when confirmed.
		related = _related;
		relatedStartButton = _startButton;
		if (!openRelatedDialog)
		{
			openRelatedDialog = ((Component)this).gameObject.AddComponent<kWindowDialog>();
			openRelatedDialog.windowId = kConstants.WDIALOG_OPEN_RELATED;
			k.windowManager.AddWindow(openRelatedDialog);
			SetupMessages(kConstants.WDIALOG_OPEN_RELATED, openRelatedDialog);
			windowDialogs = (kWindowDialog[])(object)RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, (Array)new kWindowDialog[1] { openRelatedDialog });
		}
		if (!((Behaviour)openRelatedDialog).enabled)
		{
			openRelatedDialog.ShowDialog();
		}
	}

	public virtual void HideOpenRelatedDialog()
	{
		// Explicit Unity null check so calling this before the dialog exists does nothing.
		if ((UnityEngine.Object)openRelatedDialog != (UnityEngine.Object)null)
		{
			openRelatedDialog.Hide();
		}
	}

	public virtual void ShowLoadFailedDialog()
	{
		if ((UnityEngine.Object)loadFailedDialog == (UnityEngine.Object)null)
		{
			loadFailedDialog = ((Component)this).gameObject.AddComponent<kWindowDialog>();
			loadFailedDialog.windowId = kConstants.WDIALOG_LOAD_FAILED_WINDOW;
			k.windowManager.AddWindow(loadFailedDialog);
			SetupMessages(kConstants.WDIALOG_LOAD_FAILED_WINDOW, loadFailedDialog);
			windowDialogs = (kWindowDialog[])(object)RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, (Array)new kWindowDialog[1] { loadFailedDialog });
		}
		else
		{
			// Unlike most dialogs, an existing load-failed dialog has its texts rebuilt on every
			// call.
			SetupMessages(kConstants.WDIALOG_LOAD_FAILED_WINDOW, loadFailedDialog);
		}
		// The size is recalculated on every call, after the text update above.
		loadFailedDialog.UpdateDialogSize();
		if (!((Behaviour)loadFailedDialog).enabled)
		{
			loadFailedDialog.ShowDialog();
		}
	}

	public virtual void ShowAccessForbiddenDialog()
	{
		if (!accessForbiddenDialog)
		{
			accessForbiddenDialog = ((Component)this).gameObject.AddComponent<kWindowDialog>();
			accessForbiddenDialog.windowId = kConstants.WDIALOG_ACCESS_FORBIDDEN;
			k.windowManager.AddWindow(accessForbiddenDialog);
			SetupMessages(kConstants.WDIALOG_ACCESS_FORBIDDEN, accessForbiddenDialog);
			windowDialogs = (kWindowDialog[])(object)RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, (Array)new kWindowDialog[1] { accessForbiddenDialog });
		}
		if (!((Behaviour)accessForbiddenDialog).enabled)
		{
			accessForbiddenDialog.ShowDialog();
		}
	}

	public virtual void ShowUnknownErrorContactDialog()
	{
		if (!unknownErrorContactDialog)
		{
			unknownErrorContactDialog = ((Component)this).gameObject.AddComponent<kWindowDialog>();
			unknownErrorContactDialog.windowId = kConstants.WDIALOG_UNKNOWN_ERROR_CONTACT;
			k.windowManager.AddWindow(unknownErrorContactDialog);
			SetupMessages(kConstants.WDIALOG_UNKNOWN_ERROR_CONTACT, unknownErrorContactDialog);
			windowDialogs = (kWindowDialog[])(object)RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, (Array)new kWindowDialog[1] { unknownErrorContactDialog });
		}
		if (!((Behaviour)unknownErrorContactDialog).enabled)
		{
			unknownErrorContactDialog.ShowDialog();
		}
	}

	public virtual void ShowBigScreenDialog()
	{
		if (!bigScreenDialog)
		{
			bigScreenDialog = ((Component)this).gameObject.AddComponent<kWindowDialog>();
			bigScreenDialog.windowId = kConstants.WDIALOG_BIG_SCREEN;
			k.windowManager.AddWindow(bigScreenDialog);
			// Here SetMinWidth runs after AddWindow, whereas the premium and narration dialogs set
			// it before AddWindow.
			bigScreenDialog.SetMinWidth(350);
			SetupMessages(kConstants.WDIALOG_BIG_SCREEN, bigScreenDialog);
			windowDialogs = (kWindowDialog[])(object)RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, (Array)new kWindowDialog[1] { bigScreenDialog });
		}
		if (!((Behaviour)bigScreenDialog).enabled)
		{
			bigScreenDialog.ShowDialog();
		}
	}

	public virtual void ShowBigScreenBookLicenceDialog()
	{
		if (!bigScreenBookLicenceDialog)
		{
			bigScreenBookLicenceDialog = ((Component)this).gameObject.AddComponent<kWindowDialog>();
			bigScreenBookLicenceDialog.windowId = kConstants.WDIALOG_BIG_SCREEN_BOOK_LICENCE;
			k.windowManager.AddWindow(bigScreenBookLicenceDialog);
			bigScreenBookLicenceDialog.SetMinWidth(350);
			SetupMessages(kConstants.WDIALOG_BIG_SCREEN_BOOK_LICENCE, bigScreenBookLicenceDialog);
			windowDialogs = (kWindowDialog[])(object)RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, (Array)new kWindowDialog[1] { bigScreenBookLicenceDialog });
		}
		if (!((Behaviour)bigScreenBookLicenceDialog).enabled)
		{
			bigScreenBookLicenceDialog.ShowDialog();
		}
	}

	public virtual void ShowBigScreenStudentDialog()
	{
		if (!bigScreenStudentDialog)
		{
			bigScreenStudentDialog = ((Component)this).gameObject.AddComponent<kWindowDialog>();
			bigScreenStudentDialog.windowId = kConstants.WDIALOG_BIG_SCREEN_STUDENT;
			k.windowManager.AddWindow(bigScreenStudentDialog);
			bigScreenStudentDialog.SetMinWidth(350);
			SetupMessages(kConstants.WDIALOG_BIG_SCREEN_STUDENT, bigScreenStudentDialog);
			windowDialogs = (kWindowDialog[])(object)RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, (Array)new kWindowDialog[1] { bigScreenStudentDialog });
		}
		if (!((Behaviour)bigScreenStudentDialog).enabled)
		{
			bigScreenStudentDialog.ShowDialog();
		}
	}

	public virtual void ShowBigScreenFreeUserDialog()
	{
		if (!bigScreenFreeUserDialog)
		{
			bigScreenFreeUserDialog = ((Component)this).gameObject.AddComponent<kWindowDialog>();
			bigScreenFreeUserDialog.windowId = kConstants.WDIALOG_BIG_SCREEN_FREE_USER;
			k.windowManager.AddWindow(bigScreenFreeUserDialog);
			bigScreenFreeUserDialog.SetMinWidth(350);
			SetupMessages(kConstants.WDIALOG_BIG_SCREEN_FREE_USER, bigScreenFreeUserDialog);
			windowDialogs = (kWindowDialog[])(object)RuntimeServices.AddArrays(typeof(kWindowDialog), windowDialogs, (Array)new kWindowDialog[1] { bigScreenFreeUserDialog });
		}
		if (!((Behaviour)bigScreenFreeUserDialog).enabled)
		{
			bigScreenFreeUserDialog.ShowDialog();
		}
	}

	/// <summary>
	/// Identifies the dialog by reference in a fixed order and acts on the first match. Some
	/// branches hide the dialog for any button, some only for specific buttons, and some leave it
	/// open.
	/// </summary>
	public virtual void ProcessButtonPress(kWindowDialog dialog, string button)
	{
		if ((UnityEngine.Object)dialog == (UnityEngine.Object)quitDialog)
		{
			if (button == kConstants.WDIALOG_YESBUTTON)
			{
				// If the quit-screen object is found, it is activated and asked to run its quit
				// screen instead of requesting the quit directly.
				GameObject val = GameObject.Find(kConstants.QUIT_SCREEN_OBJECT);
				if ((bool)val)
				{
					val.SetActive(true);
					val.SendMessage(kConstants.QUIT_SCREEN_DOQUITSCREEN);
				}
				else
				{
					StartCoroutine(k.service.ApplicationQuitRequest(ApplicationQuitEvent.QuitDialogWindowYes));
				}
			}
			// Hidden for any button, so "no" simply closes the dialog.
			quitDialog.Hide();
		}
		else if ((UnityEngine.Object)dialog == (UnityEngine.Object)backToMenu3DDialog)
		{
			if (button == kConstants.WDIALOG_YESBUTTON)
			{
				k.events.DoExecuteMenu3D();
				// Clears the static flag only on this path; the navigate-to-menu branch below runs
				// the same event without clearing it.
				kService.fromMenu3D = false;
			}
			backToMenu3DDialog.Hide();
		}
		else if ((UnityEngine.Object)dialog == (UnityEngine.Object)navigateToMenu3DDialog)
		{
			if (button == kConstants.WDIALOG_YESBUTTON)
			{
				k.events.DoExecuteMenu3D();
			}
			navigateToMenu3DDialog.Hide();
		}
		else if ((UnityEngine.Object)dialog == (UnityEngine.Object)openRelatedDialog)
		{
			if (button == kConstants.WDIALOG_YESBUTTON)
			{
				// When not in telrilia mode and the Galvodex API is in use, the request goes
				// through the access manager as [related, startButton]; otherwise the related
				// scene is opened directly.
				if (!kGlobals.telrilia && k.galvoDexSceneAccessManager.GetUsingGalvodexApi())
				{
					object[] array = new object[0];
					// Each AddArrays call returns a new array with the element appended, giving a
					// two-element array in that fixed order.
					array = (object[])(object)RuntimeServices.AddArrays(typeof(object), array, (Array)new object[1] { related });
					array = (object[])(object)RuntimeServices.AddArrays(typeof(object), array, (Array)new object[1] { relatedStartButton });
					StartCoroutine(k.galvoDexSceneAccessManager.RequestOpenRelated(array));
				}
				else
				{
					k.events.DoExecuteRelated(related, relatedStartButton);
				}
				openRelatedDialog.Hide();
			}
			else if (button == kConstants.WDIALOG_NOBUTTON)
			{
				k.controlButtons.DeactivateRelatedButtons();
				openRelatedDialog.Hide(true, true);
			}
		}
		else if ((UnityEngine.Object)dialog == (UnityEngine.Object)loadFailedDialog)
		{
			if (button == kConstants.WDIALOG_YESBUTTON)
			{
				// Yes toggles the details display and keeps the dialog open; only no quits.
				RenderPlayer.renderPlayer.bundleLoadFailedDisplay.ToggleDetails();
			}
			else if (button == kConstants.WDIALOG_NOBUTTON)
			{
				// StartCoroutine runs the request up to its first yield at once, so quitAction has
				// to be set before the coroutine starts for that first step to see it.
				k.service.quitAction = ServiceQuitAction.QuitImmediatelly;
				StartCoroutine(k.service.ApplicationQuitRequest(ApplicationQuitEvent.QuitDialogWindowYes));
			}
		}
		else if ((UnityEngine.Object)dialog == (UnityEngine.Object)accessForbiddenDialog)
		{
			// Any button on this dialog sets immediate quit and requests the application quit.
			k.service.quitAction = ServiceQuitAction.QuitImmediatelly;
			StartCoroutine(k.service.ApplicationQuitRequest(ApplicationQuitEvent.QuitDialogWindowYes));
		}
		else if ((UnityEngine.Object)dialog == (UnityEngine.Object)unknownErrorContactDialog)
		{
			if (button == kConstants.WDIALOG_YESBUTTON)
			{
				// Sends mail to the address under service links, with a subject made of "3D: ",
				// the localized title and a fixed error-code suffix; no branch here hides this
				// dialog.
				k.utils.SendMail(kJson.JsonToString(kData.service["links"]["email"]), (string)RuntimeServices.op_Addition(RuntimeServices.op_Addition("3D: ", kJson.JsonToString(kData.language.dbinit["title"])), " - Error code: #001130"));
			}
		}
		else if ((UnityEngine.Object)dialog == (UnityEngine.Object)bigScreenDialog)
		{
			// Only the cancel button hides this dialog; other buttons do nothing.
			if (button == kConstants.WDIALOG_CANCELBUTTON)
			{
				bigScreenDialog.Hide();
			}
		}
		else if ((UnityEngine.Object)dialog == (UnityEngine.Object)bigScreenBookLicenceDialog)
		{
			if (button == kConstants.WDIALOG_CANCELBUTTON)
			{
				bigScreenBookLicenceDialog.Hide();
			}
		}
		else if ((UnityEngine.Object)dialog == (UnityEngine.Object)bigScreenStudentDialog)
		{
			if (button == kConstants.WDIALOG_CANCELBUTTON)
			{
				// Cancel on the student dialog quits immediately instead of hiding it.
				k.service.quitAction = ServiceQuitAction.QuitImmediatelly;
				StartCoroutine(k.service.ApplicationQuitRequest(ApplicationQuitEvent.QuitDialogWindowYes));
			}
		}
		else if ((UnityEngine.Object)dialog == (UnityEngine.Object)bigScreenFreeUserDialog)
		{
			if (button == kConstants.WDIALOG_NOBUTTON)
			{
				k.service.quitAction = ServiceQuitAction.QuitImmediatelly;
				StartCoroutine(k.service.ApplicationQuitRequest(ApplicationQuitEvent.QuitDialogWindowYes));
			}
		}
		else if ((UnityEngine.Object)dialog == (UnityEngine.Object)narrationLoadingDialog)
		{
			if (button == kConstants.WDIALOG_YESBUTTON)
			{
				// Yes plays the player stored by the last ShowNarrationLoadingDialog call without
				// narration; the dialog is hidden for any button.
				narrAnimPlayer.PlayWithoutNarration();
			}
			narrationLoadingDialog.Hide();
		}
		else if ((UnityEngine.Object)dialog == (UnityEngine.Object)galvodexFreeLimitReachedDialog)
		{
			if (button == kConstants.WDIALOG_YESBUTTON)
			{
				Application.OpenURL(galvodexPremiumAccountUrl);
			}
			galvodexFreeLimitReachedDialog.Hide();
		}
		else if ((UnityEngine.Object)dialog == (UnityEngine.Object)galvodexOpenPremiumContentDialog)
		{
			if (button == kConstants.WDIALOG_YESBUTTON)
			{
				Application.OpenURL(galvodexPremiumAccountUrl);
			}
			else if (button == kConstants.WDIALOG_NOBUTTON)
			{
				// No continues with the stored request without the access checks
				// ExecuteQueuedSceneStartRequest uses: Default loads the bundle, Related opens
				// params[0], Menu3D shows the navigate dialog, and FromMenu3D raises
				// OnHasAccessToScene.
				SceneOpenMode sceneOpenMode = premiumOpenMode;
				if (sceneOpenMode == SceneOpenMode.Default)
				{
					k.service.SendMessageToRenderPlayer("LoadBundle", premiumOpenParams);
				}
				else if (sceneOpenMode == SceneOpenMode.Related)
				{
					k.events.DoExecuteRelated((RelatedStruct)RuntimeServices.Coerce(premiumOpenParams[0], typeof(RelatedStruct)));
				}
				else if (sceneOpenMode == SceneOpenMode.Menu3D)
				{
					k.windowDialogManager.ShowNavigateToMenu3DDialog();
				}
				else if (sceneOpenMode == SceneOpenMode.FromMenu3D)
				{
					k.events.DoCustomEvent("OnHasAccessToScene", premiumOpenParams);
				}
			}
			// For any button the dialog is hidden and the related context and menu params are
			// cleared, so a later OnWindowDialogClosed for the open-related dialog would find
			// related null.
			galvodexOpenPremiumContentDialog.Hide();
			related = null;
			menu3dParams = new object[0];
		}
		else if ((UnityEngine.Object)dialog == (UnityEngine.Object)galvodexRegisterNewAccountDialog)
		{
			if (button == kConstants.WDIALOG_YESBUTTON)
			{
				// Yes opens the login page and no opens the registration page, both relative to
				// the data source's base URL; any other button uses the regular Hide.
				galvodexRegisterNewAccountDialog.HideImmediate();
				Application.OpenURL((string)RuntimeServices.op_Addition(k.dataSource.GetBaseUrl(), kConstants.GALVODEX_USER_LOGIN_URL));
			}
			else if (button == kConstants.WDIALOG_NOBUTTON)
			{
				galvodexRegisterNewAccountDialog.HideImmediate();
				Application.OpenURL((string)RuntimeServices.op_Addition(k.dataSource.GetBaseUrl(), kConstants.GALVODEX_USER_REGISTRATION_URL));
			}
			else
			{
				galvodexRegisterNewAccountDialog.Hide();
			}
		}
	}

	public virtual void OnControlButtonClick(object[] _params)
	{
		// Any control button click closes the narration-loading dialog if it exists.
		if (initialized && (UnityEngine.Object)narrationLoadingDialog != (UnityEngine.Object)null)
		{
			narrationLoadingDialog.Hide();
		}
	}

	/// <summary>
	/// Rebuilds texts for each dialog that has been created, so a language switch updates them in
	/// place; the two Galvodex placeholder dialogs are refilled from the last stored count and
	/// date.
	/// </summary>
	public virtual void OnLanguageChanged(object[] _params)
	{
		if (initialized)
		{
			if ((UnityEngine.Object)quitDialog != (UnityEngine.Object)null)
			{
				SetupMessages(kConstants.WDIALOG_QUITWINDOW, quitDialog);
			}
			if ((UnityEngine.Object)backToMenu3DDialog != (UnityEngine.Object)null)
			{
				SetupMessages(kConstants.WDIALOG_BACK_TO_MENU3D_WINDOW, backToMenu3DDialog);
			}
			if ((UnityEngine.Object)openRelatedDialog != (UnityEngine.Object)null)
			{
				SetupMessages(kConstants.WDIALOG_OPEN_RELATED, openRelatedDialog);
			}
			if ((UnityEngine.Object)navigateToMenu3DDialog != (UnityEngine.Object)null)
			{
				SetupMessages(kConstants.WDIALOG_NAVIGATE_TO_MENU3D_WINDOW, navigateToMenu3DDialog);
			}
			if ((UnityEngine.Object)narrationLoadingDialog != (UnityEngine.Object)null)
			{
				// The narration dialog is hidden as well as refreshed, so it does not stay open
				// across a language change.
				narrationLoadingDialog.Hide();
				SetupMessages(kConstants.WDIALOG_NARRATION_LOADING_WINDOW, narrationLoadingDialog);
			}
			if ((UnityEngine.Object)galvodexFreeLimitReachedDialog != (UnityEngine.Object)null)
			{
				SetupMessages(kConstants.WDIALOG_GALVODEX_FREE_LIMIT_REACHED, galvodexFreeLimitReachedDialog);
			}
			if ((UnityEngine.Object)galvodexOpenPremiumContentDialog != (UnityEngine.Object)null)
			{
				SetupMessages(kConstants.WDIALOG_GALVODEX_OPEN_PREMIUM, galvodexOpenPremiumContentDialog);
			}
			if ((UnityEngine.Object)galvodexRegisterNewAccountDialog != (UnityEngine.Object)null)
			{
				SetupMessages(kConstants.WDIALOG_GALVODEX_REGISTER_ACCOUNT, galvodexRegisterNewAccountDialog);
			}
			if ((UnityEngine.Object)accessForbiddenDialog != (UnityEngine.Object)null)
			{
				SetupMessages(kConstants.WDIALOG_ACCESS_FORBIDDEN, accessForbiddenDialog);
			}
			if ((UnityEngine.Object)unknownErrorContactDialog != (UnityEngine.Object)null)
			{
				SetupMessages(kConstants.WDIALOG_UNKNOWN_ERROR_CONTACT, unknownErrorContactDialog);
			}
			if ((UnityEngine.Object)bigScreenDialog != (UnityEngine.Object)null)
			{
				SetupMessages(kConstants.WDIALOG_BIG_SCREEN, bigScreenDialog);
			}
			if ((UnityEngine.Object)bigScreenBookLicenceDialog != (UnityEngine.Object)null)
			{
				SetupMessages(kConstants.WDIALOG_BIG_SCREEN_BOOK_LICENCE, bigScreenBookLicenceDialog);
			}
			if ((UnityEngine.Object)bigScreenStudentDialog != (UnityEngine.Object)null)
			{
				SetupMessages(kConstants.WDIALOG_BIG_SCREEN_STUDENT, bigScreenStudentDialog);
			}
			if ((UnityEngine.Object)bigScreenFreeUserDialog != (UnityEngine.Object)null)
			{
				SetupMessages(kConstants.WDIALOG_BIG_SCREEN_FREE_USER, bigScreenFreeUserDialog);
			}
		}
	}

	/// <summary>
	/// Reads the title, message and yes/no/cancel texts for dialogName from the language service
	/// data. A missing key becomes an empty string, but if the lookup throws (for example no entry
	/// for dialogName), the texts not yet set stay as triple dots and an error is logged.
	/// </summary>
	private void SetupMessages(string dialogName, kWindowDialog dialog)
	{
		string label = kConstants.STRING_TRIPLE_DOTS;
		string message = kConstants.STRING_TRIPLE_DOTS;
		string yesText = kConstants.STRING_TRIPLE_DOTS;
		string noText = kConstants.STRING_TRIPLE_DOTS;
		string cancelText = kConstants.STRING_TRIPLE_DOTS;
		try
		{
			// Throws if "windows" or dialogName is absent; that is the case the catch below
			// handles.
			JsonData val = kData.language.service["windows"][dialogName];
			if (kJson.JsonContainsKey(val, kConstants.WDIALOG_TITLEMSG))
			{
				label = kJson.JsonToString(val[kConstants.WDIALOG_TITLEMSG]);
			}
			else
			{
				label = string.Empty;
			}
			if (kJson.JsonContainsKey(val, kConstants.WDIALOG_DIALOGMSG))
			{
				message = kJson.JsonToString(val[kConstants.WDIALOG_DIALOGMSG]);
			}
			else
			{
				message = string.Empty;
			}
			if (kJson.JsonContainsKey(val, kConstants.WDIALOG_YESBUTTON))
			{
				yesText = kJson.JsonToString(val[kConstants.WDIALOG_YESBUTTON]);
			}
			else
			{
				yesText = string.Empty;
			}
			if (kJson.JsonContainsKey(val, kConstants.WDIALOG_NOBUTTON))
			{
				noText = kJson.JsonToString(val[kConstants.WDIALOG_NOBUTTON]);
			}
			else
			{
				noText = string.Empty;
			}
			if (kJson.JsonContainsKey(val, kConstants.WDIALOG_CANCELBUTTON))
			{
				cancelText = kJson.JsonToString(val[kConstants.WDIALOG_CANCELBUTTON]);
			}
			else
			{
				cancelText = string.Empty;
			}
		}
		catch (Exception)
		{
			Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE_LANG);
		}
		// Runs even after a lookup failure, so the dialog always gets some text, triple dots in
		// the worst case.
		dialog.UpdateText(label, message, yesText, noText, cancelText);
		kWindowDialog val2 = dialog;
		// The dialog is matched by reference against the fields, which the Show methods assign
		// before calling here, so placeholder substitution also applies on first creation.
		if ((UnityEngine.Object)val2 == (UnityEngine.Object)galvodexOpenPremiumContentDialog)
		{
			// Concatenating with an empty string turns the integer into text; with a count of 3,
			// the placeholder becomes "3".
			dialog.SetDialogMsg(dialog.GetDialogMsg().Replace(kConstants.GALVODEX_REMAINING_SCENE_NUMBER, (string)RuntimeServices.op_Addition(string.Empty, galvodexApiRemainingSceneNumber)));
		}
		else if ((UnityEngine.Object)val2 == (UnityEngine.Object)galvodexFreeLimitReachedDialog)
		{
			dialog.SetDialogMsg(dialog.GetDialogMsg().Replace(kConstants.GALVODEX_LIMIT_RESET_DATE, galvodexApiRemainingResetDate));
		}
	}

	/// <summary>
	/// Replays the stored request through the access-checking paths: Default sends
	/// CheckAccessAndLoadBundle to the render player, and the other modes start the matching
	/// access-manager coroutine.
	/// </summary>
	public virtual void ExecuteQueuedSceneStartRequest()
	{
		switch (premiumOpenMode)
		{
		case SceneOpenMode.Default:
			k.service.SendMessageToRenderPlayer("CheckAccessAndLoadBundle", premiumOpenParams);
			break;
		case SceneOpenMode.Related:
			StartCoroutine(k.galvoDexSceneAccessManager.RequestOpenRelated(premiumOpenParams));
			break;
		case SceneOpenMode.Menu3D:
			// Menu3D passes a fresh one-element array holding null instead of the stored params.
			StartCoroutine(k.galvoDexSceneAccessManager.RequestOpen3DMenu(new object[1]));
			break;
		case SceneOpenMode.FromMenu3D:
			StartCoroutine(k.galvoDexSceneAccessManager.RequestOpenFrom3DMenu(premiumOpenParams));
			break;
		}
	}

	public virtual void OnApplicationFocus(bool hasFocus)
	{
		// Unity calls this on every focus change; only a regained focus while the register dialog
		// is pending replays the request, and it does so each time.
		if (hasFocus && waitForFocusRegisterDialog)
		{
			ExecuteQueuedSceneStartRequest();
		}
	}

	public virtual void OnWindowDialogClosed(object[] _params)
	{
		// _params[0] must be the closed dialog's window id as a string.
		string text = (string)RuntimeServices.Coerce(_params[0], typeof(string));
		if (kUtils.StringsEqual(text, kConstants.WDIALOG_GALVODEX_REGISTER_ACCOUNT))
		{
			// Clearing the flag stops further replays on regained focus once the register dialog
			// closes.
			waitForFocusRegisterDialog = false;
		}
		if (kUtils.StringsEqual(text, kConstants.WDIALOG_OPEN_RELATED))
		{
			// Reads related.id, so the related context must still be set when the open-related
			// dialog closes.
			k.events.DoOpenRelatedDialogClosed(related.id);
			k.controlButtons.DeactivateRelatedButtons();
		}
	}
}
