/*
 * Draws a simpler search window that binds a layout `TextField` to the keyword of a `Menu3DSearch`
 * found in the scene. Below the field, a scroll view lists each result that has an image, with the
 * image scaled to `imageHeight` and the title in the search's language.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class Menu3DSearchWindow : kWindow
{
	public Menu3DManager manager;
	public int imageHeight;
	private Vector2 scrollPosition;
	protected Menu3DSearch search;
	
	public override void Awake()
	{
		base.Awake();
	}
	
	public override void Start()
	{
	}
	
	public override void Update()
	{
		base.Update();
	}
	
	protected override void Header(Rect rect, bool isRTL, Event @event)
	{
		base.Header(rect, isRTL, @event);
	}
	
	protected override void Content(Rect rect, bool isRTL, Event @event)
	{
		// The scene lookup runs only while `search` is null or destroyed.
		if (!search)
		{
			search = (Menu3DSearch)UnityEngine.Object.FindObjectOfType(typeof(Menu3DSearch));
		}
		GUIStyle scrollbarStyle = new GUIStyle("Page Dark Scrollbar");
		// One style is shared by all rows; its background and size are reset before each row is
		// drawn.
		GUIStyle imageStyle = new GUIStyle();
		GUIStyle textFieldStyle = new GUIStyle("textfield");
		GUIStyle labelStyle = new GUIStyle("label");
		GUILayout.Space(20f * kGlobals.skinSize);
		GUILayout.BeginHorizontal(new GUILayoutOption[0]);
		GUILayout.Space(20f * kGlobals.skinSize);
		search.keyword = GUILayout.TextField(search.keyword, textFieldStyle);
		GUILayout.Space(20f * kGlobals.skinSize);
		GUILayout.EndHorizontal();
		GUILayout.Space(20f * kGlobals.skinSize);
		// Kept in a field so the scroll offset persists between GUI passes.
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
		for (int i = 0; i < search.searchResults.Length; i++)
		{
			if (search.searchResults[i].image)
			{
				imageStyle.normal.background = search.searchResults[i].image;
				// Keeps the aspect ratio: a 200×100 image with `imageHeight` 50 is drawn 100×50.
				imageStyle.fixedWidth = search.searchResults[i].image.width * ((float)imageHeight / search.searchResults[i].image.height);
				imageStyle.fixedHeight = imageHeight;
				GUILayout.BeginHorizontal(new GUILayoutOption[0]);
				GUILayout.Button(string.Empty, imageStyle);
				GUILayout.Label(search.searchResults[i].GetTitle(search.languageId), labelStyle);
				GUILayout.EndHorizontal();
				GUILayout.Space(10f * kGlobals.skinSize);
			}
		}
		GUILayout.EndScrollView();
	}
	
	protected override void Footer(Rect rect, bool isRTL, Event @event)
	{
		base.Footer(rect, isRTL, @event);
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
	}
	
	public override void OnLanguageChanged(object[] @params)
	{
	}
	
	public override void OnSkinChanged(object[] @params)
	{
	}
	
	public override void OnEnable()
	{
	}
}
