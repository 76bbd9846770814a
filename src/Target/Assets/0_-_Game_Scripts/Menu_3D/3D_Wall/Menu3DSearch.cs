/*
 * Runs a search page in the 3D menu whose inspector flags `initialize`, `show` and `hide` each
 * fire once in `Update` and are then cleared. Showing the page sends a JSON message through
 * `k.events` asking the host to open an on-screen keyboard, with the current language added.
 * `HideImmediate` sends the matching close message. Each GUI pass binds a text field to the
 * keyword of a `RenderPlayerMenuSearch` found in the scene, limits the keyword to 20 characters,
 * and adds a button that clears it. It then lists up to `maximumItemCount` results, each with
 * image and title, mirrored for right-to-left. A result starts its scene only when a left press
 * and a left release both land inside the rectangle recorded for that row.
 */
using UnityEngine;
using UnityScript.Lang;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class Menu3DSearchPage : kPage
{
	/// <summary>
	/// Caps how many rows are drawn per pass; `projectRects` is still sized to the full result
	/// count.
	/// </summary>
	public int maximumItemCount = 100;
	public Menu3DManager manager;
	public int imageHeight = 50;
	/// <summary>
	/// Optional event started by `HideImmediate` when assigned.
	/// </summary>
	public TemplateEvent hideEvent;
	/// <summary>
	/// One-shot trigger: `Update` runs the action and resets the flag in the same frame, as with
	/// `show` and `hide`.
	/// </summary>
	public bool initialize;
	public bool show;
	public bool hide;
	/// <summary>
	/// Found lazily in `Content` with `FindObjectOfType`; supplies both the keyword and the result
	/// list.
	/// </summary>
	protected RenderPlayerMenuSearch search;
	/// <summary>
	/// Per-row layout rectangles captured on a Repaint and used to hit-test clicks; an entry equal
	/// to `kConstants.NULLRECT` counts as not yet captured.
	/// </summary>
	protected UnityEngine.Rect[] projectRects = new UnityEngine.Rect[0];
	/// <summary>
	/// Result pressed on MouseDown; a MouseUp over the same row starts it.
	/// </summary>
	protected RenderPlayerMenuProjectData clickedProject;
	/// <summary>
	/// Style for the editable field with transparent text; null means `Content` rebuilds it on its
	/// next pass.
	/// </summary>
	protected GUIStyle searchFieldStyle;
	public GUIStyle searchFieldLabelStyle;
	/// <summary>
	/// Built once in `Awake`; `SendShowMessage` adds the language key to a copy and leaves this
	/// string unchanged.
	/// </summary>
	protected string jsonShowKeyboard = string.Empty;
	
	protected string jsonHideKeyboard = string.Empty;
	
	/// <summary>
	/// Scaled by `kGlobals.skinSize` to inset the clear button inside the field's height.
	/// </summary>
	private int clearRectOffsetBase = 7;
	
	private Rect clearRect;
	
	private Rect lastRect;
	
	private GUIStyle closeStyle;
	
	private int clearRectOffset;
	
	public override void Awake()
	{
		// `GetPageTitle` uses this id to look up `pages/<id>/title`.
		id = "search";
		base.Awake();
		jsonShowKeyboard = string.Empty;
		// The show and hide messages have the same fields and differ only in `show` being 1 or 0.
		jsonShowKeyboard = jsonShowKeyboard + "{\"UnityCallKeyboard\": {";
		jsonShowKeyboard = jsonShowKeyboard + "\t\"show\": 1,";
		jsonShowKeyboard = jsonShowKeyboard + "\t\"type\": \"alphanum\",";
		jsonShowKeyboard = jsonShowKeyboard + "\t\"x\": 0,";
		jsonShowKeyboard = jsonShowKeyboard + "\t\"y\": 0,";
		jsonShowKeyboard = jsonShowKeyboard + "\t\"width\": 500,";
		jsonShowKeyboard = jsonShowKeyboard + "\t\"height\": 200,";
		jsonShowKeyboard = jsonShowKeyboard + "\t\"stagew\": 800,";
		jsonShowKeyboard = jsonShowKeyboard + "\t\"stageh\": 600";
		jsonShowKeyboard = jsonShowKeyboard + "}}";
		jsonHideKeyboard = string.Empty;
		jsonHideKeyboard = jsonHideKeyboard + "{\"UnityCallKeyboard\": {";
		jsonHideKeyboard = jsonHideKeyboard + "\t\"show\": 0,";
		jsonHideKeyboard = jsonHideKeyboard + "\t\"type\": \"alphanum\",";
		jsonHideKeyboard = jsonHideKeyboard + "\t\"x\": 0,";
		jsonHideKeyboard = jsonHideKeyboard + "\t\"y\": 0,";
		jsonHideKeyboard = jsonHideKeyboard + "\t\"width\": 500,";
		jsonHideKeyboard = jsonHideKeyboard + "\t\"height\": 200,";
		jsonHideKeyboard = jsonHideKeyboard + "\t\"stagew\": 800,";
		jsonHideKeyboard = jsonHideKeyboard + "\t\"stageh\": 600";
		jsonHideKeyboard = jsonHideKeyboard + "}}";
	}
	
	public override void Update()
	{
		base.Update();
		if (initialize)
		{
			Initialize();
			initialize = false;
		}
		if (show)
		{
			CallShow();
			show = false;
		}
		if (hide)
		{
			CallHide();
			hide = false;
		}
	}
	
	public override void SendShowMessage()
	{
		string text = jsonShowKeyboard;
		// The only "}}" in the message is at its end, so `"stageh": 600}}` becomes `"stageh":
		// 600,\t"lang": "<ID>"}}`, with the language id upper-cased.
		text = text.Replace("}}", ",\t\"lang\": \"" + LanguageData.GetUppercaseLanguageId(kData.language.id) + "\"}}");
		k.events.DoSendJsonMsgToTelriLia(text);
		Debug.Log(gameObject.name + " - k.events.DoSendJsonMsgToTelriLia(jsonShowKeyboard); " + string.Empty);
	}
	
	public override void ShowImmediate()
	{
		base.ShowImmediate();
		SendShowMessage();
	}
	
	public override IEnumerator Show()
	{
		// The base animation runs as its own coroutine, so the keyboard request goes out at once;
		// the empty enumerator lets a caller that yields on this finish immediately.
		StartCoroutine(base.Show());
		SendShowMessage();
		return UnityRuntimeServices.EmptyEnumerator;
	}
	
	public override void Hide()
	{
		base.Hide();
	}
	
	public override void HideImmediate()
	{
		base.HideImmediate();
		if (hideEvent)
		{
			hideEvent.StartEvent();
		}
		// Forces the field styles to be rebuilt on the next draw, picking up the current
		// `pageRect` width.
		searchFieldStyle = null;
		k.events.DoSendJsonMsgToTelriLia(jsonHideKeyboard);
		Debug.Log(gameObject.name + " - k.events.DoSendJsonMsgToTelriLia(jsonHideKeyboard); " + string.Empty);
	}
	
	public override void OnSkinChanged(object[] @params)
	{
		searchFieldStyle = null;
	}
	
	public override void OnLanguageChanged(object[] @params)
	{
		base.OnLanguageChanged(@params);
		// Resends the open request only while the component is enabled, so a hidden page does not
		// reopen the keyboard in the new language.
		if (enabled)
		{
			SendShowMessage();
		}
	}
	
	protected override string GetPageTitle()
	{
		string result = string.Empty;
		// Returns an empty string when the language data has no "pages" key, or when the lookup
		// throws; the throw is logged. Right-to-left text is converted before returning.
		if (kJson.JsonContainsKey(kData.language.service, "pages"))
		{
			try
			{
				result = kJson.JsonToString(kData.language.service["pages"][id]["title"]);
				if (kService.data.IsRightToLeft())
				{
					result = kConverter.TextToRTL(result);
				}
			}
			catch (Exception)
			{
				Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT_LANG + " - pages/" + id + "/title");
			}
		}
		return result;
	}
	
	public override void Initialize()
	{
		base.Initialize();
	}
	
	public override void CallShow()
	{
		k.pageManager.ShowPage(this);
	}
	
	public override void CallHide()
	{
		k.pageManager.HidePage();
	}
	
	public override GUIStyle GetPageStyle()
	{
		GUISkin currentGUISkin = kService.skinManager.GetCurrentGUISkin();
		GUIStyle pageStyle = new GUIStyle(currentGUISkin.GetStyle(GetPageStylePrefix()));
		GUIStyle imageStyle = currentGUISkin.GetStyle("Related Image");
		// Widens the page by 0.827 times the image height; with a `fixedHeight` of 100 the page
		// grows by 82.7.
		pageStyle.fixedWidth += imageStyle.fixedHeight * 0.827f;
		return pageStyle;
	}
	
	protected override void Content(bool isRTL, Event @event)
	{
		GUIStyle labelStyle = null;
		base.Content(isRTL, @event);
		if (!search)
		{
			search = (RenderPlayerMenuSearch)UnityEngine.Object.FindObjectOfType(typeof(RenderPlayerMenuSearch));
		}
		// Only the base content is drawn until the page is initialized and the search object
		// exists.
		if (!(initialized && search != null))
		{
			return;
		}
		if (searchFieldStyle == null)
		{
			labelStyle = GUI.skin.GetStyle("Related Label");
			// Visible overlay style: it uses the focused text color in the normal state and has no
			// background.
			searchFieldLabelStyle = new GUIStyle("textfield");
			searchFieldLabelStyle.fontSize = (int)(labelStyle.fontSize * 1.25f);
			searchFieldLabelStyle.border = new RectOffset(6, 6, 6, 6);
			searchFieldLabelStyle.padding = new RectOffset((int)(10f * kGlobals.skinSize), (int)(10f * kGlobals.skinSize), 
				(int)(5f * kGlobals.skinSize), (int)(5f * kGlobals.skinSize));
			searchFieldLabelStyle.fixedWidth = pageRect.width * 0.75f;
			searchFieldLabelStyle.normal.textColor = searchFieldLabelStyle.focused.textColor;
			searchFieldLabelStyle.normal.background = null;
			// Same size and padding as the overlay, but all four text colors get alpha 0, so the
			// real `TextField` takes input while `GUI.Label` shows the text.
			searchFieldStyle = new GUIStyle("textfield");
			searchFieldStyle.fontSize = (int)(labelStyle.fontSize * 1.25f);
			searchFieldStyle.border = new RectOffset(6, 6, 6, 6);
			searchFieldStyle.padding = new RectOffset((int)(10f * kGlobals.skinSize), (int)(10f * kGlobals.skinSize), 
				(int)(5f * kGlobals.skinSize), (int)(5f * kGlobals.skinSize));
			searchFieldStyle.fixedWidth = pageRect.width * 0.75f;
			Color normalColor = searchFieldStyle.normal.textColor;
			normalColor.a = 0f;
			searchFieldStyle.normal.textColor = normalColor;
			Color hoverColor = searchFieldStyle.hover.textColor;
			hoverColor.a = 0f;
			searchFieldStyle.hover.textColor = hoverColor;
			Color activeColor = searchFieldStyle.active.textColor;
			activeColor.a = 0f;
			searchFieldStyle.active.textColor = activeColor;
			Color focusedColor = searchFieldStyle.focused.textColor;
			focusedColor.a = 0f;
			searchFieldStyle.focused.textColor = focusedColor;
		}
		GUILayout.Space(20f * kGlobals.skinSize);
		GUILayout.BeginHorizontal(string.Empty, "Related", new GUILayoutOption[0]);
		GUILayout.Space(20f * kGlobals.skinSize);
		GUI.SetNextControlName("TextField");
		// The box reserves layout space and draws the field frame; its rect is reused for the
		// invisible `TextField` and the label.
		GUILayout.Box(search.keyword, searchFieldStyle);
		lastRect = GUILayoutUtility.GetLastRect();
		closeStyle = GUI.skin.GetStyle("Window Close Button");
		searchFieldStyle.normal.background = null;
		searchFieldStyle.hover.background = null;
		// Cuts a square off the right for the clear button; a 300×40 rect leaves a 260-wide field.
		lastRect.width -= lastRect.height;
		search.keyword = GUI.TextField(lastRect, search.keyword, searchFieldStyle);
		// The keyword is cut back to 20 characters right after each edit, before it is drawn.
		if (search.keyword.Length > 20)
		{
			search.keyword = search.keyword.Substring(0, 20);
		}
		GUI.Label(lastRect, search.keyword, searchFieldLabelStyle);
		clearRectOffset = (int)(clearRectOffsetBase * kGlobals.skinSize);
		// At skinSize 1 the inset is 7, so a 40-high field gets a 26×26 button placed 7 past the
		// field's right edge and 7 down.
		clearRect = new Rect(lastRect.x + lastRect.width + clearRectOffset, lastRect.y + clearRectOffset, 
			lastRect.height - clearRectOffset * 2f, lastRect.height - clearRectOffset * 2f);
		if (GUI.Button(clearRect, string.Empty, closeStyle))
		{
			search.keyword = string.Empty;
		}
		// Focus is pulled back to the named field on every pass, so typed keys always reach it.
		if (GUI.GetNameOfFocusedControl() != "TextField")
		{
			GUI.FocusControl("TextField");
		}
		GUILayout.Space(20f * kGlobals.skinSize);
		GUILayout.EndHorizontal();
		GUILayout.Space(20f * kGlobals.skinSize);
		GUIStyle imageStyle = new GUIStyle("Related Image");
		GUIStyle titleStyle = new GUIStyle("Related Title");
		imageStyle.fixedWidth = imageStyle.fixedHeight * 1.827f;
		int titleWidth = GetContentMaxWidth();
		GUISkin currentSkin = k.skinManager.GetCurrentGUISkin();
		labelStyle = currentSkin.GetStyle("Related Label");
		titleWidth -= labelStyle.margin.left + labelStyle.margin.right;
		// The title width is the content width minus the label margins, the image margins and the
		// image width, which is 1.827 times the image height.
		titleWidth = (int)(titleWidth - (imageStyle.margin.left + imageStyle.margin.right + imageStyle.fixedWidth));
		titleStyle.fixedWidth = titleWidth;
		// A change in result count replaces the array, which drops every captured rect.
		if (projectRects.Length != search.searchResults.Length)
		{
			projectRects = new Rect[search.searchResults.Length];
		}
		for (int i = 0; i < search.searchResults.Length && i < maximumItemCount; i++)
		{
			// Null results and results without an image get no row and never get a rect.
			if (!search.searchResults[i] || !search.searchResults[i].image)
			{
				continue;
			}
			string value = null;
			// For right-to-left, the title text is requested with the label style and title width
			// as well.
			value = (k.data.IsRightToLeft() ? search.searchResults[i].GetTitleText(k.data.languageId, labelStyle, titleWidth) : search.searchResults[i].GetTitleText(k.data.languageId));
			Texture2D image = search.searchResults[i].image;
			Rect position = default(Rect);
			GUILayout.BeginHorizontal(string.Empty, "Related", new GUILayoutOption[0]);
			// Right-to-left puts the title column first and the image after it.
			if (isRTL)
			{
				GUILayout.BeginVertical(string.Empty, titleStyle);
				GUILayout.Label(value, "Related Label");
				GUILayout.FlexibleSpace();
				GUILayout.Box(string.Empty, "Related Separator");
				GUILayout.EndVertical();
				if (image)
				{
					GUILayout.Box(string.Empty, imageStyle);
					position = GUILayoutUtility.GetLastRect();
					GUI.DrawTexture(new Rect(position.x + imageStyle.padding.left, position.y + 
						imageStyle.padding.top, position.width - imageStyle.padding.left - imageStyle.padding.right, 
						position.height - imageStyle.padding.top - imageStyle.padding.bottom), image, ScaleMode.StretchToFill);
				}
			}
			else
			{
				if (image)
				{
					GUILayout.Box(string.Empty, imageStyle);
					position = GUILayoutUtility.GetLastRect();
					GUI.DrawTexture(new Rect(position.x + imageStyle.padding.left, position.y + 
						imageStyle.padding.top, position.width - imageStyle.padding.left - imageStyle.padding.right, 
						position.height - imageStyle.padding.top - imageStyle.padding.bottom), image, ScaleMode.StretchToFill);
				}
				GUILayout.BeginVertical(string.Empty, titleStyle);
				GUILayout.Label(value, "Related Label");
				GUILayout.FlexibleSpace();
				GUILayout.Box(string.Empty, "Related Separator");
				GUILayout.EndVertical();
			}
			GUILayout.EndHorizontal();
			// Clicks are handled only once the row's rect is captured and while not scrolling.
			// Otherwise the pending press is dropped for all rows.
			if (projectRects[i] != kConstants.NULLRECT && !isScrolling)
			{
				// A press counts only after `kGlobals.sceneStarted` is set.
				if (@event.type == EventType.MouseDown && @event.button == 0 && projectRects[i].Contains(@event.mousePosition) && kGlobals.sceneStarted)
				{
					clickedProject = search.searchResults[i];
				}
				else if (@event.type == EventType.MouseUp && @event.button == 0 && clickedProject == search.searchResults[i] && projectRects[i].Contains(@event.mousePosition))
				{
					manager.StartScene(search.searchResults[i]);
					clickedProject = null;
				}
			}
			else
			{
				clickedProject = null;
			}
			// Each rect is captured once, on a Repaint with `guiUpdated` set; `GetLastRect`
			// returns the horizontal group just closed.
			if (guiUpdated && projectRects[i] == kConstants.NULLRECT && @event.type == EventType.Repaint)
			{
				projectRects[i] = GUILayoutUtility.GetLastRect();
			}
			// Reports the image box's y position and the scroll offset to the manager for this
			// result.
			manager.UpdateProjectScrollPositionDifference(search.searchResults[i], position.y, scrollPosition.y);
		}
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
	}
}
