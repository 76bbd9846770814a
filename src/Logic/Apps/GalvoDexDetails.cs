/*
 * Fills in and runs a details sheet for one selected content item. CallDetailsSetup starts
 * SetDetailsPanel. That coroutine writes the title and description (converted for right-to-left
 * languages) and shows the played state. It then downloads and crops a header image and waits for
 * screenshot titles. After that it fills the related items, favorite colour and feature icons, and
 * switches to the "DetailsSheet" panel. Screenshot slots live in screenshotImages:
 * ClearScreenshots builds grey placeholders and SetScreenshot fills them in order. Played and
 * favorite state are read from strings on appController.autoLogin, keyed as sceneId + "#" +
 * lexikonID, and the played list is saved to PlayerPrefs.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

/// <summary>
/// MonoBehaviour that holds the details-sheet widgets. It expects a GalvoDexAppController on the
/// same GameObject, fetched in Start, and reaches the rest of the app through it.
/// </summary>
[Serializable]
public class GalvoDexAppDetails : MonoBehaviour
{
	/// <summary>
	/// This is a class, not a value type. Writing loaded or image through an array element
	/// therefore changes the shared object that screenshotImages holds.
	/// </summary>
	[Serializable]
	public class DetailsPageScreenshotStruct
	{
		public Image image;

		/// <summary>
		/// False while the slot still shows the loading background; SetScreenshot sets it true once
		/// a real sprite is placed.
		/// </summary>
		public bool loaded;
	}

	private GalvoDexAppController appController;

	public Text title;

	public Text description;

	public Image animAndNar;

	public Image vr;

	public Image exercise;

	public Image walk;

	public Image game;

	public Text animAndNarText;

	public Text vrText;

	public Text exerciseText;

	public Text walkText;

	public Text gameText;

	public GameObject coruselHolder;

	public Image mainImage;

	public GameObject relatedsHolder;

	public ScrollRect relatedsScroll;

	/// <summary>
	/// Rows created by GetRelatedsData; each refresh destroys them and builds new ones.
	/// </summary>
	public GameObject[] relatedsGameObjects;

	/// <summary>
	/// The item currently shown. It is set partway through SetDetailsPanel and read by the
	/// favorite, played, related, extras and category methods.
	/// </summary>
	public GalvoDex3DContainer thisActiveContainer;

	public ScrollRect coruselScroll;

	public ScrollRect extraScroll;

	public Image favoriteImage;

	public Image play;

	public Image played;

	public GameObject extraFree;

	public GameObject extraVR;

	public RectTransform extrasHolder;

	public bool fadedOut;

	public bool watchNow;

	public GalvoDexAppDetailsShareDummy shareDummy;

	/// <summary>
	/// Guard that makes a second CallDetailsSetup do nothing while SetDetailsPanel is still
	/// running. Only the last step of SetDetailsPanel clears it.
	/// </summary>
	public bool detailsSetupRunning;

	/// <summary>
	/// Screenshot slots in display order; SetScreenshot fills the first one whose loaded is false.
	/// </summary>
	public DetailsPageScreenshotStruct[] screenshotImages;

	public Sprite screenshotLoadingBackground;

	public GalvoDexAppDetails()
	{
		// Starts empty rather than null, so loops over screenshotImages see a length of zero
		// before ClearScreenshots has run.
		screenshotImages = new DetailsPageScreenshotStruct[0];
	}

	public virtual void Start()
	{
		appController = GetComponent<GalvoDexAppController>();
	}

	public virtual void CallDetailsSetup(GalvoDex3DContainer activeContainer, GalvoDexAppProject appProject)
	{
		if (!detailsSetupRunning)
		{
			detailsSetupRunning = true;
			StartCoroutine_Auto(SetDetailsPanel(activeContainer, appProject));
		}
	}

	/// <summary>
	/// Runs across several frames because of its yields. thisActiveContainer is assigned only after
	/// the screenshot titles are fetched. GetRelatedsData, SetDetailsFavorite and SetExtraIcons all
	/// read it, so they must stay after that assignment.
	/// </summary>
	public virtual IEnumerator SetDetailsPanel(GalvoDex3DContainer activeContainer, GalvoDexAppProject appProject)
	{
		appController.loadingPanel.LoadingPanelInFade();
		if (appController.language.isRTL)
		{
			// For right-to-left text, GUIStyles are built from the font, size and style of the
			// card's "Description" and "Title" children. kConverter.TextToRTL then lays the text
			// out against the widths of this sheet's own Text fields.
			GUIStyle descriptionStyle = new GUIStyle();
			GUIStyle titleStyle = new GUIStyle();
			descriptionStyle.font = activeContainer.button.transform.Find("Description").GetComponent<Text>().font;
			descriptionStyle.fontSize = activeContainer.button.transform.Find("Description").GetComponent<Text>().fontSize;
			descriptionStyle.fontStyle = activeContainer.button.transform.Find("Description").GetComponent<Text>().fontStyle;
			titleStyle.font = activeContainer.button.transform.Find("Title").GetComponent<Text>().font;
			titleStyle.fontSize = activeContainer.button.transform.Find("Title").GetComponent<Text>().fontSize;
			titleStyle.fontStyle = activeContainer.button.transform.Find("Title").GetComponent<Text>().fontStyle;
			description.text = kConverter.TextToRTL(activeContainer.description, description.rectTransform.rect.width, descriptionStyle);
			title.text = kConverter.TextToRTL(activeContainer.title, title.rectTransform.rect.width, titleStyle);
		}
		else
		{
			description.text = activeContainer.description;
			title.text = activeContainer.title;
		}
		// played is a single string, and this is a substring search for the key sceneId#lexikonID.
		// The played icon replaces the play icon when the key is found.
		if (appController.autoLogin.played.Contains(RuntimeServices.op_Addition(RuntimeServices.op_Addition(activeContainer.sceneId, "#"), activeContainer.lexikonID)))
		{
			play.gameObject.SetActive(false);
			played.gameObject.SetActive(true);
		}
		else
		{
			play.gameObject.SetActive(true);
			played.gameObject.SetActive(false);
		}
		// The image URL is built from the container's sceneFolder, with the manager's session id
		// appended as two query parameters.
		DownloadStruct html = RenderPlayer.downloadManager.CreateDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("http://www.contentserver.example/", activeContainer.sceneFolder), "/960.jpg"), "?SID="), appController.manager.sessionId), "&PHPSESSID="), appController.manager.sessionId));
		yield return StartCoroutine(html.WaitForDownload());
		// On a download error or a missing texture, mainImage keeps whatever sprite it had before.
		if (string.IsNullOrEmpty(html.error) && (bool)html.texture)
		{
			Texture2D _texture = html.texture;
			Rect mainrect = mainImage.rectTransform.rect;
			float aspect = mainrect.width / mainrect.height;
			// Crops a horizontally centred band with the target's aspect ratio at full texture
			// height. Example: a 960x540 texture into a 400x300 image gives aspect 1.333 and band
			// width 720. x = 480 - 360 = 120, so columns 120 to 840 are kept.
			Rect newRect = new Rect((float)_texture.width * 0.5f - (float)_texture.height * aspect * 0.5f, 0f, (float)_texture.height * aspect, _texture.height);
			_texture.wrapMode = TextureWrapMode.Clamp;
			mainImage.sprite = Sprite.Create(_texture, newRect, new Vector2(0.5f, 0.5f));
		}
		shareDummy.ShareDummySet(appProject);
		// Waits for the screenshot titles before the active item is recorded and the rest of the
		// sheet is filled.
		yield return StartCoroutine_Auto(appController.manager.GetScreenshotTitlesFromDBInit(activeContainer));
		thisActiveContainer = activeContainer;
		// Started without a yield, so related rows keep filling in while the remaining steps run.
		StartCoroutine_Auto(GetRelatedsData());
		SetDetailsFavorite();
		// Normalized positions far below the 0–1 range push the related list toward its 0 end on
		// both axes.
		relatedsScroll.verticalNormalizedPosition = -10000f;
		relatedsScroll.horizontalNormalizedPosition = -10000f;
		// Transitions when there is no active node, or when the active node's panel object is not
		// named "DetailsSheet". A node whose panel is null causes no transition.
		if (RuntimeServices.EqualityOperator(appController.panelController.activePanelNode, null) || (appController.panelController.activePanelNode.panel != null && appController.panelController.activePanelNode.panel.panelObject.name != "DetailsSheet"))
		{
			appController.panelController.PanelTransitionByName("DetailsSheet");
		}
		SetExtraIcons(activeContainer);
		// The fade-out is not awaited, so detailsSetupRunning clears at once while the loading
		// panel is still visible for about 0.35 s.
		StartCoroutine_Auto(ThisIsBullshit());
		detailsSetupRunning = false;
	}

	/// <summary>
	/// Waits 0.35 s of scaled time, then fades the loading panel out.
	/// </summary>
	public virtual IEnumerator ThisIsBullshit()
	{
		yield return new WaitForSeconds(0.35f);
		appController.loadingPanel.LoadingPanelOutFade();
	}

	/// <summary>
	/// Layout comes from thisActiveContainer.isFree and the tablet check; the activeContainer
	/// parameter only feeds the colours. Tablets hide the VR extra and non-free items hide the Free
	/// extra. Width is 1620 plus 400 per extra shown: tablet and not free gives 1620, one extra
	/// gives 2020, both give 2420.
	/// </summary>
	public virtual void SetExtraIcons(GalvoDex3DContainer activeContainer)
	{
		bool isTabletY = appController.utilities.IsDeviceTablet();
		if (!thisActiveContainer.isFree && isTabletY)
		{
			extraFree.SetActive(false);
			extraVR.SetActive(false);
			extrasHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(1620f,extrasHolder.GetComponent<RectTransform>().sizeDelta.y);
		}
		else if (thisActiveContainer.isFree && isTabletY)
		{
			extraFree.SetActive(true);
			extraVR.SetActive(false);
			extrasHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(2020f,extrasHolder.GetComponent<RectTransform>().sizeDelta.y);
		}
		else if (!thisActiveContainer.isFree && !isTabletY)
		{
			extraFree.SetActive(false);
			extraVR.SetActive(true);
			extrasHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(2020f,extrasHolder.GetComponent<RectTransform>().sizeDelta.y);
		}
		else if (thisActiveContainer.isFree && !isTabletY)
		{
			extraFree.SetActive(true);
			extraVR.SetActive(true);
			extrasHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(2420f,extrasHolder.GetComponent<RectTransform>().sizeDelta.y);
		}
		// The holder's children, used below to mirror each icon and label for the text direction.
		GameObject[] extraStuffs2 = (GameObject[])(object)m3DStatic.GetChildGameObjects(extrasHolder.gameObject);
		BoolColorChangeImage(activeContainer.animAndNar, animAndNar);
		// The VR feature is always coloured as available, whatever the container says.
		BoolColorChangeImage(true, vr);
		BoolColorChangeImage(activeContainer.exercise, exercise);
		BoolColorChangeImage(activeContainer.walk, walk);
		BoolColorChangeImage(activeContainer.game, game);
		BoolColorChangeText(activeContainer.animAndNar, animAndNarText);
		BoolColorChangeText(true, vrText);
		BoolColorChangeText(activeContainer.exercise, exerciseText);
		BoolColorChangeText(activeContainer.walk, walkText);
		BoolColorChangeText(activeContainer.game, gameText);
		if (appController.language.isRTL)
		{
			GameObject[] array = extraStuffs2;
			// In RTL mode, each extra's "Image" child moves to x=150 and its second child (the
			// label) to x=-35, keeping y and z. Every child therefore needs at least two children.
			// The scroll is set to its far end on each pass.
			foreach (GameObject g in array)
			{
				GameObject gameObject = m3DStatic.FindObject(g, "Image");
				GameObject thisText = g.transform.GetChild(1).gameObject;
				gameObject.transform.localPosition = new Vector3(150f, 0f, 0f);
				thisText.GetComponent<RectTransform>().localPosition = new Vector3(-35f, thisText.GetComponent<RectTransform>().localPosition.y, thisText.GetComponent<RectTransform>().localPosition.z);
				extraScroll.horizontalNormalizedPosition = 10000f;
			}
			// The share and favorite icons and their labels are mirrored too, searched from the
			// parent of coruselScroll.
			m3DStatic.FindObject(coruselScroll.transform.parent.gameObject, "ShareImage").GetComponent<RectTransform>().localPosition = new Vector3(88f, m3DStatic.FindObject(coruselScroll.transform.parent.gameObject, "ShareImage").GetComponent<RectTransform>().localPosition.y, m3DStatic.FindObject(coruselScroll.transform.parent.gameObject, "ShareImage").GetComponent<RectTransform>().localPosition.z);
			m3DStatic.FindObject(coruselScroll.transform.parent.gameObject, "details_share").GetComponent<RectTransform>().localPosition = new Vector3(-75f, m3DStatic.FindObject(coruselScroll.transform.parent.gameObject, "details_share").GetComponent<RectTransform>().localPosition.y, m3DStatic.FindObject(coruselScroll.transform.parent.gameObject, "details_share").GetComponent<RectTransform>().localPosition.z);
			m3DStatic.FindObject(coruselScroll.transform.parent.gameObject, "FavoriteImage").GetComponent<RectTransform>().localPosition = new Vector3(130f, m3DStatic.FindObject(coruselScroll.transform.parent.gameObject, "FavoriteImage").GetComponent<RectTransform>().localPosition.y, m3DStatic.FindObject(coruselScroll.transform.parent.gameObject, "FavoriteImage").GetComponent<RectTransform>().localPosition.z);
			m3DStatic.FindObject(coruselScroll.transform.parent.gameObject, "details_favorite").GetComponent<RectTransform>().localPosition = new Vector3(-118f, m3DStatic.FindObject(coruselScroll.transform.parent.gameObject, "details_favorite").GetComponent<RectTransform>().localPosition.y, m3DStatic.FindObject(coruselScroll.transform.parent.gameObject, "details_favorite").GetComponent<RectTransform>().localPosition.z);
		}
		else
		{
			GameObject[] array2 = extraStuffs2;
			foreach (GameObject g2 in array2)
			{
				GameObject gameObject2 = m3DStatic.FindObject(g2, "Image");
				GameObject thisText2 = g2.transform.GetChild(1).gameObject;
				gameObject2.transform.localPosition = new Vector3(-125f, 0f, 0f);
				thisText2.GetComponent<RectTransform>().localPosition = new Vector3(64f, thisText2.GetComponent<RectTransform>().localPosition.y, thisText2.GetComponent<RectTransform>().localPosition.z);
				extraScroll.horizontalNormalizedPosition = 0f;
			}
			m3DStatic.FindObject(coruselScroll.transform.parent.gameObject, "ShareImage").GetComponent<RectTransform>().localPosition = new Vector3(-114.6918f, m3DStatic.FindObject(coruselScroll.transform.parent.gameObject, "ShareImage").GetComponent<RectTransform>().localPosition.y, m3DStatic.FindObject(coruselScroll.transform.parent.gameObject, "ShareImage").GetComponent<RectTransform>().localPosition.z);
			m3DStatic.FindObject(coruselScroll.transform.parent.gameObject, "details_share").GetComponent<RectTransform>().localPosition = new Vector3(57.77101f, m3DStatic.FindObject(coruselScroll.transform.parent.gameObject, "details_share").GetComponent<RectTransform>().localPosition.y, m3DStatic.FindObject(coruselScroll.transform.parent.gameObject, "details_share").GetComponent<RectTransform>().localPosition.z);
			m3DStatic.FindObject(coruselScroll.transform.parent.gameObject, "FavoriteImage").GetComponent<RectTransform>().localPosition = new Vector3(-209.6279f, m3DStatic.FindObject(coruselScroll.transform.parent.gameObject, "FavoriteImage").GetComponent<RectTransform>().localPosition.y, m3DStatic.FindObject(coruselScroll.transform.parent.gameObject, "FavoriteImage").GetComponent<RectTransform>().localPosition.z);
			m3DStatic.FindObject(coruselScroll.transform.parent.gameObject, "details_favorite").GetComponent<RectTransform>().localPosition = new Vector3(68.91634f, m3DStatic.FindObject(coruselScroll.transform.parent.gameObject, "details_favorite").GetComponent<RectTransform>().localPosition.y, m3DStatic.FindObject(coruselScroll.transform.parent.gameObject, "details_favorite").GetComponent<RectTransform>().localPosition.z);
		}
	}

	/// <summary>
	/// Keeps the order of screenshotImages but drops only the first slot that isn't loaded and
	/// destroys its GameObject; later unloaded slots stay. Example: flags [true,false,false]
	/// destroy the second slot and leave [true,false].
	/// </summary>
	public virtual void RemoveEmptyScreenshotContainer()
	{
		DetailsPageScreenshotStruct[] tmpArray = new DetailsPageScreenshotStruct[0];
		bool foundEmpty = false;
		for (int i = 0; i < screenshotImages.Length; i++)
		{
			if (!screenshotImages[i].loaded && !foundEmpty)
			{
				foundEmpty = true;
				UnityEngine.Object.Destroy(screenshotImages[i].image.gameObject);
			}
			else
			{
				tmpArray = (DetailsPageScreenshotStruct[])(object)RuntimeServices.AddArrays(typeof(DetailsPageScreenshotStruct), tmpArray, new DetailsPageScreenshotStruct[1] { screenshotImages[i] });
			}
		}
		screenshotImages = tmpArray;
	}

	/// <summary>
	/// Destroys every carousel child, then builds _screenshotNum grey placeholders. Object.Destroy
	/// takes effect at the end of the frame, so the old children still sit under the holder during
	/// this frame.
	/// </summary>
	public virtual void ClearScreenshots(int _screenshotNum)
	{
		GameObject courselImageP = (GameObject)Resources.Load("Prefabs/CoruselImage", typeof(GameObject));
		GameObject NewCourselImage = null;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(coruselHolder.transform);
		while (enumerator.MoveNext())
		{
			object thisChild = enumerator.Current;
			if (!(thisChild is Transform))
			{
				thisChild = RuntimeServices.Coerce(thisChild, typeof(Transform));
			}
			Transform thisChild2 = (Transform)thisChild;
			UnityEngine.Object.Destroy(thisChild2.gameObject);
			UnityRuntimeServices.Update(enumerator, thisChild2);
		}
		screenshotImages = new DetailsPageScreenshotStruct[0];
		// Placeholders are built only when a loading sprite is assigned. Otherwise the array stays
		// empty and SetScreenshot has nowhere to place images.
		if ((bool)screenshotLoadingBackground)
		{
			for (int i = 0; i < _screenshotNum; i++)
			{
				NewCourselImage = (GameObject)UnityEngine.Object.Instantiate(courselImageP);
				DetailsPageScreenshotStruct detailsPageScreenshotStruct = new DetailsPageScreenshotStruct();
				detailsPageScreenshotStruct.image = NewCourselImage.GetComponent<Image>();
				detailsPageScreenshotStruct.image.sprite = screenshotLoadingBackground;
				detailsPageScreenshotStruct.image.color = new Color(0.87f, 0.87f, 0.87f);
				screenshotImages = (DetailsPageScreenshotStruct[])(object)RuntimeServices.AddArrays(typeof(DetailsPageScreenshotStruct), screenshotImages, new DetailsPageScreenshotStruct[1] { detailsPageScreenshotStruct });
				NewCourselImage.transform.SetParent(coruselHolder.transform, false);
			}
		}
		// With zero or one screenshot the pivot x is 0.5, centring the row; with more it is 0, so
		// the row grows from the left.
		coruselHolder.GetComponent<RectTransform>().pivot = new Vector2((_screenshotNum <= 1) ? 0.5f : 0f, coruselHolder.GetComponent<RectTransform>().pivot.y);
	}

	/// <summary>
	/// Puts the sprite into the next empty placeholder and clears its grey tint. Calls should
	/// arrive once per screenshot in display order. If every slot is loaded or none exist, the
	/// sprite is dropped.
	/// </summary>
	public virtual void SetScreenshot(Sprite _screenshot)
	{
		GameObject courselImageP = (GameObject)Resources.Load("Prefabs/CoruselImage", typeof(GameObject));
		GameObject NewCourselImage = null;
		RectTransform scrollRect = coruselHolder.GetComponent<RectTransform>();
		for (int i = 0; i < screenshotImages.Length; i++)
		{
			if (!screenshotImages[i].loaded)
			{
				screenshotImages[i].image.sprite = _screenshot;
				screenshotImages[i].image.color = new Color(1f, 1f, 1f);
				screenshotImages[i].loaded = true;
				break;
			}
		}
	}

	/// <summary>
	/// Builds the carousel straight from activeContainer.coruselImages, without placeholders and
	/// without touching screenshotImages. Width starts at -1500 and grows by each prefab's
	/// sizeDelta.y plus 10 of spacing. Three images of 300 give -1500 + 3 × 310 = -570.
	/// </summary>
	public virtual IEnumerator SetScreenshots(GalvoDex3DContainer activeContainer)
	{
		Debug.Log("<color=#FF0000>3</color>");
		GameObject courselImageP = (GameObject)Resources.Load("Prefabs/CoruselImage", typeof(GameObject));
		GameObject NewCourselImage = null;
		RectTransform scrollRect = coruselHolder.GetComponent<RectTransform>();
		scrollRect.sizeDelta = new Vector2(-1500f, scrollRect.sizeDelta.y);
		int i = 0;
		while (i < activeContainer.coruselImages.Length)
		{
			NewCourselImage = (GameObject)UnityEngine.Object.Instantiate(courselImageP);
			NewCourselImage.GetComponent<Image>().sprite = activeContainer.coruselImages[i];
			NewCourselImage.transform.SetParent(coruselHolder.transform, false);
			scrollRect.sizeDelta = new Vector2(scrollRect.sizeDelta.x + NewCourselImage.GetComponent<RectTransform>().sizeDelta.y + 10f, scrollRect.sizeDelta.y);
			i++;
		}
		coruselHolder.GetComponent<RectTransform>().pivot = new Vector2(0f, coruselHolder.GetComponent<RectTransform>().pivot.y);
		coruselScroll.horizontalNormalizedPosition = -10000f;
		yield return null;
	}

	public virtual void SuggestedCategoryCall()
	{
		// Items whose category is "MOZ" or "TER" open nothing. Any other category opens the
		// category picker and transitions out of the details panel.
		if (thisActiveContainer.categoryInString != "MOZ" && thisActiveContainer.categoryInString != "TER")
		{
			appController.category.CallCategoryPickerFromState(thisActiveContainer.categoryInString);
			appController.panelController.PanelTransitionOut();
		}
	}

	/// <summary>
	/// Asks the manager for related items, filling a fresh stack, then replaces the old rows. At
	/// most the first 10 containers are used, and null entries are skipped. Each row waits for its
	/// icon to load before its text is set, so rows appear one by one.
	/// </summary>
	public virtual IEnumerator GetRelatedsData()
	{
		GalvoDex3DContainerStack thisGalvodexContainerStacks = new GalvoDex3DContainerStack();
		yield return StartCoroutine_Auto(appController.manager.GetRelateds(thisGalvodexContainerStacks, thisActiveContainer.sceneId, -1));
		if (relatedsGameObjects != null && relatedsGameObjects.Length > 0)
		{
			int i = 0;
			GameObject[] array = relatedsGameObjects;
			int length = array.Length;
			while (i < length)
			{
				UnityEngine.Object.Destroy(array[i]);
				i++;
			}
		}
		relatedsGameObjects = new GameObject[0];
		// Stops vertical motion and resets the list position before the new rows are added.
		relatedsScroll.velocity = new Vector2(relatedsScroll.velocity.x, 0f);
		relatedsScroll.verticalNormalizedPosition = -10000f;
		relatedsHolder.transform.localPosition = new Vector3(relatedsHolder.transform.localPosition.x, 214.1353f, relatedsHolder.transform.localPosition.z);
		if (thisGalvodexContainerStacks.containers != null)
		{
			for (int j = 0; j < 10; j++)
			{
				if (j >= thisGalvodexContainerStacks.containers.Length || RuntimeServices.EqualityOperator(thisGalvodexContainerStacks.containers[j], null))
				{
					continue;
				}
				relatedsGameObjects = (GameObject[])(object)RuntimeServices.AddArrays(typeof(GameObject), relatedsGameObjects, new GameObject[1] { (GameObject)UnityEngine.Object.Instantiate((GameObject)Resources.Load("Prefabs/projectContainer_list_basic", typeof(GameObject))) });
				relatedsGameObjects[relatedsGameObjects.Length - 1].transform.SetParent(relatedsHolder.transform, false);
				GalvoDexAppProject thisProject = relatedsGameObjects[relatedsGameObjects.Length - 1].GetComponent<GalvoDexAppProject>();
				thisProject.container = thisGalvodexContainerStacks.containers[j];
				// The container's button is pointed at the new row before LoadImage and the text
				// lookups, which search that row's "Title" and "Description" children.
				thisProject.container.button = thisProject.gameObject;
				yield return StartCoroutine_Auto(appController.manager.LoadImage(thisProject.container, true, ImageType.icon));
				if (appController.language.isRTL)
				{
					GUIStyle descriptionStyle = new GUIStyle();
					GUIStyle titleStyle = new GUIStyle();
					descriptionStyle.font = thisProject.container.button.transform.Find("Description").GetComponent<Text>().font;
					descriptionStyle.fontSize = thisProject.container.button.transform.Find("Description").GetComponent<Text>().fontSize;
					descriptionStyle.fontStyle = thisProject.container.button.transform.Find("Description").GetComponent<Text>().fontStyle;
					titleStyle.font = thisProject.container.button.transform.Find("Title").GetComponent<Text>().font;
					titleStyle.fontSize = thisProject.container.button.transform.Find("Title").GetComponent<Text>().fontSize;
					titleStyle.fontStyle = thisProject.container.button.transform.Find("Title").GetComponent<Text>().fontStyle;
					thisProject.container.button.transform.Find("Description").GetComponent<Text>().text = kConverter.TextToRTL(thisProject.container.description, thisProject.container.button.transform.Find("Description").GetComponent<Text>().rectTransform.rect.width, descriptionStyle);
					thisProject.container.button.transform.Find("Title").GetComponent<Text>().text = kConverter.TextToRTL(thisProject.container.title, thisProject.container.button.transform.Find("Title").GetComponent<Text>().rectTransform.rect.width, titleStyle);
					// Text alignment is reversed in both branches, not only for right-to-left
					// languages.
					m3DStatic.RevereseTextAlignment(thisProject.title);
					m3DStatic.RevereseTextAlignment(thisProject.description);
					thisProject.mainImage.sprite = thisProject.container.iconImage;
				}
				else
				{
					m3DStatic.RevereseTextAlignment(thisProject.title);
					m3DStatic.RevereseTextAlignment(thisProject.description);
					// For left-to-right text, FitTextToRectWithDots shortens the title and
					// description to fit the row's Text fields.
					thisProject.title.text = m3DStatic.FitTextToRectWithDots(thisProject.container.title, thisProject.container.button.transform.Find("Title").GetComponent<Text>());
					thisProject.description.text = m3DStatic.FitTextToRectWithDots(thisProject.container.description, thisProject.container.button.transform.Find("Description").GetComponent<Text>());
					thisProject.mainImage.sprite = thisProject.container.iconImage;
				}
			}
		}
	}

	/// <summary>
	/// true gives opaque blue (45,209,252) and false gives opaque grey (164,164,164).
	/// BoolColorChangeText uses the same pair for labels.
	/// </summary>
	public virtual void BoolColorChangeImage(bool b, Image i)
	{
		if (b)
		{
			i.color = new Color32(45, 209, 252, byte.MaxValue);
		}
		else
		{
			i.color = new Color32(164, 164, 164, byte.MaxValue);
		}
	}

	public virtual void BoolColorChangeText(bool b, Text t)
	{
		if (b)
		{
			t.color = new Color32(45, 209, 252, byte.MaxValue);
		}
		else
		{
			t.color = new Color32(164, 164, 164, byte.MaxValue);
		}
	}

	/// <summary>
	/// Switches to the played icon unless played is already active and play already hidden, then
	/// starts the access check. It does not write the Played list; AddToPlayed does that.
	/// </summary>
	public virtual void PlayFromDetails()
	{
		bool b = true;
		if (!played.gameObject.activeInHierarchy || play.gameObject.activeInHierarchy == b)
		{
			play.gameObject.SetActive(false);
			played.gameObject.SetActive(true);
		}
		StartCoroutine_Auto(appController.appAccess.CheckSceneAccessForGalvodexApp(thisActiveContainer));
	}

	public virtual void CallDetailsBack()
	{
		DetailsBack();
	}

	/// <summary>
	/// Resets the sheet. It sets the float's start position to 1500 on the right side and stops and
	/// rewinds the three scroll views. It then transitions to "DetailsSheet" again and refreshes
	/// favorites on the cards.
	/// </summary>
	public virtual void DetailsBack()
	{
		GalvoDexAndroidFloat androidLeftDetailSheet = GameObject.Find("DetailsSheet").GetComponent<GalvoDexAndroidFloat>();
		androidLeftDetailSheet.isLeftSide = false;
		androidLeftDetailSheet.startPosition = 1500;
		coruselScroll.velocity = new Vector2(0f, coruselScroll.velocity.y);
		extraScroll.velocity = new Vector2(0f, extraScroll.velocity.y);
		relatedsScroll.velocity = new Vector2(relatedsScroll.velocity.x, 0f);
		coruselScroll.horizontalNormalizedPosition = 0f;
		extraScroll.horizontalNormalizedPosition = 0f;
		relatedsScroll.verticalNormalizedPosition = -1785f;
		appController.panelController.PanelTransitionByName("DetailsSheet");
		CheckFavorites();
		fadedOut = false;
	}

	public virtual void CheckFavorites()
	{
		// FindObjectsOfType returns only active objects, so inactive cards are not refreshed.
		GalvoDexAppProject[] array = (GalvoDexAppProject[])(object)UnityEngine.Object.FindObjectsOfType(typeof(GalvoDexAppProject));
		GalvoDexAppProject[] array2 = array;
		foreach (GalvoDexAppProject obj in array2)
		{
			obj.SetFavorites();
		}
	}

	public virtual void CheckRecent()
	{
		GalvoDexAppProject[] array = (GalvoDexAppProject[])(object)UnityEngine.Object.FindObjectsOfType(typeof(GalvoDexAppProject));
		GalvoDexAppProject[] array2 = array;
		foreach (GalvoDexAppProject obj in array2)
		{
			obj.SetPlayed();
		}
	}

	/// <summary>
	/// Appends " key" to the played string, then trims it so the first entry has no leading space.
	/// There is no duplicate check, so repeated calls append the key again. The result is stored
	/// under "Played" and saved at once.
	/// </summary>
	public virtual void AddToPlayed()
	{
		play.gameObject.SetActive(false);
		played.gameObject.SetActive(true);
		appController.autoLogin.played = RuntimeServices.op_Addition(appController.autoLogin.played, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(" ", thisActiveContainer.sceneId), "#"), thisActiveContainer.lexikonID));
		appController.autoLogin.played = appController.autoLogin.played.Trim();
		PlayerPrefs.SetString("Played", appController.autoLogin.played);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Orange (252,154,38) when the key is in the favorites string, grey otherwise.
	/// </summary>
	public virtual void SetDetailsFavorite()
	{
		if (appController.autoLogin.favorites.Contains(RuntimeServices.op_Addition(RuntimeServices.op_Addition(thisActiveContainer.sceneId, "#"), thisActiveContainer.lexikonID)))
		{
			favoriteImage.color = new Color32(252, 154, 38, byte.MaxValue);
		}
		else
		{
			favoriteImage.color = new Color32(164, 164, 164, byte.MaxValue);
		}
	}

	/// <summary>
	/// Toggles the favorite: removal goes by the key string, adding goes by the container. All
	/// cards are then refreshed so they match the sheet.
	/// </summary>
	public virtual void Favorites()
	{
		if (appController.autoLogin.favorites.Contains(RuntimeServices.op_Addition(RuntimeServices.op_Addition(thisActiveContainer.sceneId, "#"), thisActiveContainer.lexikonID)))
		{
			appController.autoLogin.RemoveFavorite(RuntimeServices.op_Addition(RuntimeServices.op_Addition(thisActiveContainer.sceneId, "#"), thisActiveContainer.lexikonID));
			favoriteImage.color = new Color32(164, 164, 164, byte.MaxValue);
		}
		else
		{
			appController.autoLogin.AddFavorite(thisActiveContainer);
			favoriteImage.color = new Color32(252, 154, 38, byte.MaxValue);
		}
		CheckFavorites();
	}

	/// <summary>
	/// Only adds; it does not toggle, recolour the icon or refresh cards. RelatedsFavorites does
	/// the refresh.
	/// </summary>
	public virtual void SetRelatedsFavorite(GalvoDex3DContainer _container)
	{
		appController.autoLogin.AddFavorite(_container);
	}

	public virtual void RelatedsFavorites()
	{
		CheckFavorites();
	}
}
