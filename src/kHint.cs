using System;
using UnityEngine;

/**
* kHint: the base of the hint popups. Show(hint) fades the popup in beside the hint's parent text, Hide() fades it out;
* it hides by itself after the hint's uptime (if any). The subclass draws the content (Content) at the rect of CalcRect.
*/
[Serializable]
public class kHint : kModifiedInput
{
	public HintStruct hint;
	public HintPixelCorrectionStruct pixelCorrection = new HintPixelCorrectionStruct();
	public GUIFadingState fadingState = GUIFadingState.None;
	public HintSizeType hintSizeType = HintSizeType.LowerNormal;
	public int maxHeight = 300;
	public float fadeSpeed = 4f;

	protected float alpha;
	protected float showTime;
	protected int originalMaxHeight;


	// Awake: the popup is off until a hint is shown
	public override void Awake()
	{
		base.Awake();
		originalMaxHeight = maxHeight;
		enabled = false;
	}


	// Show
	public virtual void Show(HintStruct _hint)
	{
		hint = _hint;
		hint.textNowrap = k.data.IsRightToLeft(hint.languageMode) ? kConverter.TextToRTL(hint.rawText) : hint.rawText;
		hint.textWrapped = hint.textNowrap;
		hint.wrappedMaxWidth = hint.maxWidth;
		maxHeight = originalMaxHeight;
		showTime = Time.time;
		fadingState = GUIFadingState.FadingIn;
		enabled = true;
	}


	public virtual HintStruct GetHint()
	{
		return hint;
	}


	// Hide
	public virtual void Hide()
	{
		if (enabled && fadingState != GUIFadingState.FadingOut)
			fadingState = GUIFadingState.FadingOut;
	}


	// Update: fading and uptime
	public override void Update()
	{
		base.Update();

		if (fadingState == GUIFadingState.FadingIn)
		{
			alpha = Mathf.Clamp01(alpha + Time.deltaTime * fadeSpeed);
			if (alpha >= 1f)
				fadingState = GUIFadingState.None;
		}
		else if (fadingState == GUIFadingState.FadingOut)
		{
			alpha = Mathf.Clamp01(alpha - Time.deltaTime * fadeSpeed);
			if (alpha <= 0f)
			{
				fadingState = GUIFadingState.None;
				hint = null;
				enabled = false;
			}
		}

		if (hint != null && hint.uptime > 0f && Time.time - showTime > hint.uptime)
			Hide();
	}


	// OnGUI: the content in the current skin, faded
	public override void OnGUI()
	{
		if (hint == null)
			return;

		GUI.skin = k.skinManager.GetCurrentGUISkin();
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		Content(k.data.IsRightToLeft(hint.languageMode));
	}


	public override void OnDisable()
	{
		base.OnDisable();
		alpha = 0f;
	}


	// CalcRect: the popup's rect (base: at the hint's position)
	protected virtual Rect CalcRect(Vector2 size, bool isRTL)
	{
		return new Rect(hint.position.x, hint.position.y, size.x, size.y);
	}


	// Content: the base wraps the hint to its maximum width in the "Hint" style
	protected virtual void Content(bool isRTL)
	{
		GUIStyle style = new GUIStyle("Hint");
		style.wordWrap = false;

		if (hint.maxWidth > 0f)
		{
			hint.textWrapped = isRTL ? kConverter.TextToRTL(hint.rawText, hint.maxWidth, style) : WrapText(hint.textNowrap, hint.maxWidth, style);
			hint.wrappedMaxWidth = style.CalcSize(new GUIContent(hint.textWrapped)).x;
		}
	}


	protected virtual bool IsPositionOverScroll(Vector2 _position)
	{
		return false;
	}


	public virtual bool IsMouseOverTextHint()
	{
		return false;
	}

	public virtual bool IsTouchOverTextHint()
	{
		return false;
	}


	// WrapText: lines broken between words where they would be wider than the width
	protected string WrapText(string _text, float _width, GUIStyle _style)
	{
		string result = string.Empty;

		foreach (string line in _text.Split('\n'))
		{
			string wrapped = string.Empty;
			foreach (string word in line.Split(' '))
			{
				if (wrapped.Length > 0 && _style.CalcSize(new GUIContent(wrapped + " " + word)).x > _width)
				{
					result += wrapped + "\n";
					wrapped = word;
				}
				else
					wrapped = wrapped.Length > 0 ? wrapped + " " + word : word;
			}
			result += wrapped + "\n";
		}

		return result.TrimEnd('\n');
	}
}
