using System;
using System.Collections;
using UnityEngine;

/**
* kPage: a side page of the GUI (on the right, on the left for right-to-left languages), between the tool bar and the control bar.
* It slides in when shown and out when hidden; while shown it covers a strip of the screen as wide as its visible width.
* The page manager (k.pageManager) keeps the page that is shown; subclasses draw the content.
*/
[Serializable]
public class kPage : kAsset
{
	public string id = string.Empty;
	public float speed = 10f;

	[HideInInspector] public Rect pageRect;
	[HideInInspector] public Vector2 scrollPosition;
	[HideInInspector] public bool isScrolling;
	[HideInInspector] public bool guiUpdated;

	protected float visibleWidth;
	protected bool hiding;


	// Awake: a page is hidden until it is shown
	public override void Awake()
	{
		enabled = false;
	}

	public override void Initialize()
	{
		EndInitialization();
	}


	// Update: the sliding in and out
	public override void Update()
	{
		float width = GetPageWidth();
		visibleWidth = Mathf.Lerp(visibleWidth, hiding ? 0 : width, Time.deltaTime * speed);
		if (hiding && visibleWidth < 1)
			HideImmediate();
		else if (!hiding && width - visibleWidth < 1)
			visibleWidth = width;
	}

	public override void OnDisable()
	{
		visibleWidth = 0;
		hiding = false;
		isScrolling = false;
		guiUpdated = false;
	}


	// GetVisibleWidth: the width of the screen strip that the page covers
	public virtual float GetVisibleWidth()
	{
		return visibleWidth;
	}


	// Show: the page slides in; it is done when it is fully in
	public virtual IEnumerator Show()
	{
		hiding = false;
		enabled = true;
		while (enabled && !hiding && visibleWidth < GetPageWidth())
			yield return null;
	}

	public virtual void ShowImmediate()
	{
		hiding = false;
		enabled = true;
		visibleWidth = GetPageWidth();
	}

	public virtual void Hide()
	{
		if (enabled)
			hiding = true;
	}

	public virtual void HideImmediate()
	{
		enabled = false;
	}


	// CallShow / CallHide: the page asks the page manager to show or hide it
	public virtual void CallShow()
	{
		k.pageManager.ShowPage(this);
	}

	public virtual void CallHide()
	{
		k.pageManager.HidePage();
	}

	// SendShowMessage: what the page tells the host when it is shown (nothing by default)
	public virtual void SendShowMessage()
	{
	}


	// The page's style: "<prefix>" of the current GUI skin; its fixed width is the page's width
	public virtual string GetPageStylePrefix()
	{
		return "Page";
	}

	public virtual GUIStyle GetPageStyle()
	{
		return k.skinManager.GetCurrentGUISkin().GetStyle(GetPageStylePrefix());
	}

	protected virtual float GetPageWidth()
	{
		return k.skinManager.GetCurrentGUISkin() ? GetPageStyle().fixedWidth : 0;
	}

	// GetContentMaxWidth: the width left for the content inside the page's padding
	public virtual int GetContentMaxWidth()
	{
		return (int)(pageRect.width - GetPageStyle().padding.horizontal);
	}


	// GetPageTitle: the page's title in the language data (pages/<id>/title)
	protected virtual string GetPageTitle()
	{
		return kJson.JsonContainsKey(kData.language.service, "pages/" + id + "/title") ? kJson.JsonToString(kData.language.service["pages"][id]["title"]) : string.Empty;
	}


	public override void OnGUI()
	{
		if (!k.skinManager.GetCurrentGUISkin())
			return;

		GUI.skin = k.skinManager.GetCurrentGUISkin();
		bool isRTL = k.data.IsRightToLeft();
		GUIStyle style = GetPageStyle();
		float width = GetPageWidth();
		float top = k.toolBar.enabled ? k.toolBar.GetVisibleHeight() : 0;
		float bottom = Screen.height - (k.controlBar.enabled ? k.controlBar.GetVisibleHeight() : 0);
		pageRect = new Rect(isRTL ? visibleWidth - width : Screen.width - visibleWidth, top, width, bottom - top);

		GUILayout.BeginArea(pageRect);
		GUILayout.BeginVertical(style, new GUILayoutOption[0]);
		GUILayout.Label(GetPageTitle(), GUI.skin.label);
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
		Content(isRTL, Event.current);
		GUILayout.EndScrollView();
		GUILayout.EndVertical();
		GUILayout.EndArea();

		if (Event.current != null && Event.current.type == EventType.Repaint)
			guiUpdated = true;
	}

	protected virtual void Content(bool isRTL, Event @event)
	{
	}


	// IsMouseOver / IsTouchOver: the pointer is over the shown page
	public virtual bool IsMouseOver()
	{
		return enabled && pageRect.Contains(kUtils.ReverseY(Input.mousePosition));
	}

	public virtual bool IsTouchOver()
	{
		if (enabled)
			foreach (Touch touch in Input.touches)
				if (pageRect.Contains(kUtils.ReverseY(touch.position)))
					return true;

		return false;
	}


	public virtual void OnLanguageChanged(object[] @params)
	{
	}

	public virtual void OnSkinChanged(object[] @params)
	{
	}
}
