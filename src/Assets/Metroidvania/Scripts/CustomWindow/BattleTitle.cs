/*
 * Draws a title banner texture with three localized labels over it through immediate-mode GUI, and
 * fades it in and out around camera changes. Title measures a label and picks a font size that
 * fits its box. BattleTitle owns three of them and places them in pixels of the 970-wide original
 * image, scaled to the drawn texture. Each Update sets visibility from globals, kGlobals.texts and
 * the ready flag, and a change starts an alpha fade. Camera events fade the banner out when the
 * target camera is not in cameras and back in during or after the transition. Texts come from the
 * language XML by child indices or from the language JSON by slash-separated ids, and reload on
 * enable, data load and language change.
 */
#pragma warning disable 0219, 0414, 0162

using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using LitJson;
using UnityEngine;

[Serializable]
public class Title
{
	/// <summary>
	/// Result of UpdateSize; the inspector value is overwritten whenever the size is recalculated.
	/// </summary>
	public int fontSize = 16;
	[HideInInspector]
	public Vector2 absoluteSize;
	
	/// <summary>
	/// Label centre in pixels of the 970-wide original title image; OnGUI scales it by rectScale
	/// into absolutePosition.
	/// </summary>
	public Vector2 position = Vector2.zero;
	[HideInInspector]
	public Vector2 absolutePosition;
	
	public string text = string.Empty;
	
	public Color textColor = new Color(0.12f, 0.12f, 0.12f, 1f);
	/// <summary>
	/// Second child index on the language XML path read for this label, after the banner's
	/// XMLChildren1.
	/// </summary>
	public int XMLChildren2;
	
	[HideInInspector]
	public int currentFontSize = 16;	
	[HideInInspector]
	public int lastFontSize = 16;
	
	private string lastText;
	private Vector2 lastMaxSize;
	private Vector2 size;
	
	/// <summary>
	/// Measures the text at font size 16, then scales that size so the text fits maxSize along
	/// whichever axis binds first. Text measuring 200x20 in a 160x30 box has aspect 10 against
	/// 5.33, so width binds: 160/200*16 = 12.8, stored as 12. The passed style's fontSize is left
	/// at 16, and the result goes to the fontSize field, not to the local of the same name.
	/// </summary>
	public virtual void UpdateSize(GUIStyle style, Vector2 maxSize)
	{
		float fontSize = 16;
		
		// The measurement is skipped only when the text and maxSize both match the stored lastText
		// and lastMaxSize.
		if (text != lastText || lastMaxSize.x != maxSize.x || lastMaxSize.y != maxSize.y)
		{
			style.fontSize = (int)fontSize;
				
			Vector2 size = style.CalcSize(new GUIContent(text));
			float xRatio = (size.x + 0f)/(size.y + 0f);
			float yRatio = (maxSize.x + 0f)/(maxSize.y + 0f);
			
			float newSize = 0;
			if (!(xRatio <= yRatio))
				newSize = ((maxSize.x + 0f)/(size.x + 0f)) * fontSize;
			else
				newSize = ((maxSize.y + 0f)/(size.y + 0f)) * fontSize;
				
			this.fontSize = (int)newSize;
			
			lastText = text;
		}
	}
}

[Serializable]
public class BattleTitle : MonoBehaviour 
{
	/// <summary>
	/// Cameras under which the banner is shown; a camera change to any other camera fades it out.
	/// </summary>
	public kCameraControl[] cameras = new kCameraControl[0];
	public bool visible = false;
	public int bottomOffset = 10;
	
	public Texture2D titleTexture = null;
	public Title titleLeft = null;
	public Title titleCenter = null;
	public Title titleRight = null;
	public int XMLChildren1;
	
	public bool updateLabelSize = false;
	public bool changeSize = false;
	
	public float epsilon = 0.05f;
	private float usedSize = 0;
	
	protected bool hasLeftEditorText = false;
	protected bool hasCenterEditorText = false;
	protected bool hasRightEditorText = false;
	
	protected Dictionary<string, string> texts = new Dictionary<string, string>();
	protected string[] textIds = new string[0];
	
	protected XMLNode rootNode;
	
	protected kCameraControl cameraFrom = null;
	protected kCameraControl cameraTo = null;
	protected CameraChangeMethod changeMethod = null;
	protected FlyingStruct flyingStruct = null;
	protected FadingStruct fadingStruct = null;
	
	private bool ready = false;
	
	private bool fadeIn = false;
	private bool fadeOut = false;
	
	private float alpha = 0;
	
	private BattleTitleFadeState fadeState = BattleTitleFadeState.None;
	private float alphaFrom = 0;
	private float alphaTo = 1;
	private float fadingTime = 0;
	private float fadingSpeed = 2;

	private bool lastVisible = false;
	
	private bool cameraInTransition = false;
	private bool onCameraTransitionEnd = false;
	
	private float rotationAngle;
		
	private float sideLabelHeight = 30;
	private float sideLabelWidth = 160;
	private float centerLabelHeight = 34;
	private float centerLabelWidth = 410;
	
	/// <summary>
	/// Reference width for label positions and box sizes; rectScale is the drawn texture width
	/// divided by it.
	/// </summary>
	private float originalTitleImageWidth = 970;
	private float rectScale = 0;
	
	private BattleTitleRectangleSettings battleTitleRectangleSettings = null;
	
	/// <summary>
	/// Expects _params as from camera, to camera, change method, flying data and fading data, cast
	/// in that order. The transition is marked active, and if the target camera is not in cameras
	/// and the banner is visible, a fade-out starts.
	/// </summary>
	public virtual void OnBeforeCameraChange(object[] _params)
	{
		cameraFrom = (kCameraControl)_params[0];
		cameraTo = (kCameraControl)_params[1];
		changeMethod = (CameraChangeMethod)_params[2];
		flyingStruct = (FlyingStruct)_params[3];
		fadingStruct = (FadingStruct)_params[4];
		
		cameraInTransition = true;
		
		onCameraTransitionEnd = false;
		
		if (!IsCameraControlInArray(cameraTo, cameras))
		{
			if (visible)
				FadeOut();
		}
	}
	
	public virtual void ManageFadeIn()
	{
		if (IsCameraControlInArray(cameraTo, cameras))
		{
			if (visible)
				FadeIn();
		}
	}
	
	/// <summary>
	/// Called each Update. During a transition between two different cameras that uses a
	/// solid-color or texture fade, the fade-in starts once the transition's smoothTime reaches
	/// 0.5, and the transition then counts as handled. Otherwise the fade-in waits for the flag
	/// OnCameraChanged sets and runs once.
	/// </summary>
	public virtual void UpdateCameraTransition()
	{
		if (cameraInTransition && cameraFrom != cameraTo && k.cameraManager)
		{
			TransitionStruct ts = k.cameraManager.GetCurrentTransition();
			if (ts.fadingStruct != null)
			{
				if (ts.fadingStruct.method == FadingMethod.SolidColor || ts.fadingStruct.method == FadingMethod.Texture)
				{
					if (ts.smoothTime >= 0.5f)
					{
						ManageFadeIn();
						cameraInTransition = false;
					}
				}
			}
		}
		else
		{
			if (onCameraTransitionEnd)
			{
				ManageFadeIn();
				onCameraTransitionEnd = false;
			}
		}
	}
	
	/// <summary>
	/// Ends the transition and leaves the fade-in decision to the next UpdateCameraTransition.
	/// </summary>
	public virtual void OnCameraChanged(object[] _params)
	{
		cameraInTransition = false;
		onCameraTransitionEnd = true;
	}
	
	/// <summary>
	/// Show and Hide jump straight to full or zero alpha and cancel any fade. Hide also disables
	/// the component, which stops Update and OnGUI.
	/// </summary>
	public virtual void Show()
	{
		fadeState = BattleTitleFadeState.None;
		enabled = true;
		alpha = 1;
	}
	
	public virtual void Hide()
	{
		fadeState = BattleTitleFadeState.None;
		enabled = false;
		alpha = 0;
	}
	
	/// <summary>
	/// Fades start from the current alpha, so a reversed fade continues from where it stands.
	/// Enabling the component keeps Update running to advance the fade.
	/// </summary>
	public virtual void FadeIn()
	{
		fadeState = BattleTitleFadeState.FadingIn;
		alphaFrom = alpha;
		alphaTo = 1;
		fadingTime = 0;
		enabled = true;
	}
	
	public virtual void FadeOut()
	{
		fadeState = BattleTitleFadeState.FadingOut;
		alphaFrom = alpha;
		alphaTo = 0;
		fadingTime = 0;
		enabled = true;
	}
	
	public virtual void Update()
	{
		if (k.globals)
			visible = kGlobals.texts && ready;
		else
			visible = false;

		UpdateFade();
		UpdateCameraTransition();
	}
		
	public virtual void UseBattleTitleRectangleSettings()
	{
		if (battleTitleRectangleSettings)
		{
			titleLeft.position = battleTitleRectangleSettings.titleLeft.position;
			titleCenter.position = battleTitleRectangleSettings.titleCenter.position;
			titleRight.position = battleTitleRectangleSettings.titleRight.position;
			
			sideLabelHeight = battleTitleRectangleSettings.sideLabelHeight;
			sideLabelWidth = battleTitleRectangleSettings.sideLabelWidth;
			centerLabelHeight = battleTitleRectangleSettings.centerLabelHeight;
			centerLabelWidth = battleTitleRectangleSettings.centerLabelWidth;			
		}
	}

	/// <summary>
	/// A change in visible becomes one FadeIn or FadeOut call. fadingTime advances by fadingSpeed
	/// per second, so with the default of 2 a fade takes half a second. Lerp clamps, and EndFading
	/// snaps alpha to the target once fadingTime reaches 1.
	/// </summary>
	public virtual void UpdateFade()
	{	
		if (lastVisible != visible)
		{
			if (visible == true)
				fadeIn = true;
			else
				fadeOut = true;
			lastVisible = visible;
		}
	
		if (fadeIn)
		{
			FadeIn();
			fadeIn = false;
		}

		if (fadeOut)
		{
			FadeOut();
			fadeOut = false;
		}
		
		if (fadeState == BattleTitleFadeState.FadingIn || fadeState == BattleTitleFadeState.FadingOut)
		{
			fadingTime += Time.deltaTime * fadingSpeed;
			alpha = Mathf.Lerp(alphaFrom, alphaTo, fadingTime);
			
			if(fadingTime >= 1) 
				EndFading();
		}
	}
	
	public virtual void EndFading() 
	{
		fadeState = BattleTitleFadeState.None;
		alpha = alphaTo;
	}
	
	/// <summary>
	/// Linear search; an empty array returns false.
	/// </summary>
	public virtual bool IsCameraControlInArray(kCameraControl cameraControl, kCameraControl[] array)
	{
		foreach (kCameraControl e in array)
		{
			if (e == cameraControl)
			{
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// Positions from a BattleTitleRectangleSettings on the same GameObject take precedence.
	/// Without one, the three labels get fixed positions in original-image pixels and the label box
	/// sizes keep their field defaults.
	/// </summary>
	public virtual void Awake()
	{
		battleTitleRectangleSettings = gameObject.GetComponent(typeof(BattleTitleRectangleSettings)) as BattleTitleRectangleSettings;
		
		if (battleTitleRectangleSettings)
			UseBattleTitleRectangleSettings();
		else
		{
			if (titleLeft != null)
				titleLeft.position = new Vector2(162, 112);
			if (titleCenter != null)
				titleCenter.position = new Vector2(480, 98);
			if (titleRight != null)
				titleRight.position = new Vector2(798, 112);
		}
	}
	
	public virtual void OnGUI()
	{
		// usedSize is 1, or Screen.width over the texture width when changeSize is set, so the
		// banner spans the screen width.
		usedSize = 1;

		if (changeSize)
			usedSize *= (Screen.width + 0f)/ (titleTexture.width + 0f);

		GUI.skin = k.skinManager.GetCurrentGUISkin();

		// These use the rectScale set by the previous OnGUI call, which is 0 on the first call.
		titleLeft.absolutePosition = titleLeft.position * rectScale;
		titleCenter.absolutePosition = titleCenter.position * rectScale;
		titleRight.absolutePosition = titleRight.position * rectScale;

		float lastAlpha = alpha;
		// Alpha goes through GUI.color, so the texture and all labels fade together.
		Color col = GUI.color;
		col.a = lastAlpha;
		GUI.color = col;
	
		if (titleTexture)
		{
			if (enabled)
			{
				Vector2 textureSize = new Vector2((float)titleTexture.width, titleTexture.height) * usedSize;
				// A 970-wide texture scaled by a usedSize of 2 gives rectScale 2, so titleLeft at
				// (162,112) lands at (324,224) inside the banner.
				rectScale = (textureSize.x + 0f) / (originalTitleImageWidth + 0f);
				
				Vector2 absoluteSize = new Vector2();
		
				// Centred horizontally. The y reduces to kScreen.rect.bottom minus height minus
				// bottomOffset, so the banner's bottom edge sits bottomOffset above that edge.
				Rect rect = new Rect(Screen.width*0.5f - textureSize.x * 0.5f, Screen.height - textureSize.y - ((Screen.height - kScreen.rect.bottom) + bottomOffset), textureSize.x, textureSize.y);
				
				GUIStyle	style = new GUIStyle();
				style.normal.background = titleTexture;
				GUI.Box(rect, string.Empty, style);
			
				GUIStyle labelStyle = GUI.skin.GetStyle("label");
				if (labelStyle != null)
				{
					float usedLabelHeight = sideLabelHeight * rectScale;
					float usedLabelWidth = sideLabelWidth * rectScale;
					
					float usedCenterLabelHeight = centerLabelHeight * rectScale;
					float usedCenterLabelWidth = centerLabelWidth * rectScale;
					
					// The skin's shared label style and the GUI matrix are changed below and
					// restored at the end, so other GUI drawing keeps its settings.
					int lastFontSize = labelStyle.fontSize;
					Color lastLabelStyleColor = labelStyle.normal.textColor;
					Matrix4x4 lastMatrix = GUI.matrix;
					
					titleLeft.UpdateSize(labelStyle, new Vector2(usedLabelWidth, usedLabelHeight));
					titleCenter.UpdateSize(labelStyle, new Vector2(usedCenterLabelWidth, usedCenterLabelHeight));
					titleRight.UpdateSize(labelStyle, new Vector2(usedLabelWidth, usedLabelHeight));
					
					// Left and right share the smaller of their fitted sizes so the side labels
					// match.
					titleLeft.fontSize = Mathf.Min(titleLeft.fontSize, titleRight.fontSize);
					titleRight.fontSize = titleLeft.fontSize;
		
					// Texts are assigned after sizing, so the sizes above were measured against
					// the text held before this call.
					titleLeft.text = GetText("titleLeft");
					titleCenter.text = GetText("titleCenter");
					titleRight.text = GetText("titleRight");

					// The left label is rotated by rotationAngle about its own centre. The matrix
					// is reset before the centre label, and the right label gets the opposite
					// angle about its own centre.
					GUIUtility.RotateAroundPivot(rotationAngle, new Vector2(rect.x + titleLeft.absolutePosition.x, rect.y + titleLeft.absolutePosition.y));
					if (((!string.IsNullOrEmpty(titleLeft.text)) && !(titleLeft.text == string.Empty)))
					{
						labelStyle.fontSize = titleLeft.fontSize;
						labelStyle.normal.textColor = titleLeft.textColor;
						
						absoluteSize = labelStyle.CalcSize(new GUIContent(titleLeft.text));
						
						// Each label rect is its measured size centred on absolutePosition, offset
						// by the banner rect's corner.
						Rect rectLeft = new Rect(rect.x + titleLeft.absolutePosition.x - absoluteSize.x*0.5f, rect.y + titleLeft.absolutePosition.y - absoluteSize.y*0.5f, absoluteSize.x, absoluteSize.y);
						GUI.Label(rectLeft, titleLeft.text, labelStyle);
					}
					
					GUI.matrix = lastMatrix;
					
					if (((!string.IsNullOrEmpty(titleCenter.text)) && !(titleCenter.text == string.Empty)))
					{
						labelStyle.fontSize = titleCenter.fontSize;
						labelStyle.normal.textColor = titleCenter.textColor;
						
						absoluteSize = labelStyle.CalcSize(new GUIContent(titleCenter.text));
												
						Rect rectCenter = new Rect(rect.x + titleCenter.absolutePosition.x - absoluteSize.x*0.5f, rect.y + titleCenter.absolutePosition.y - absoluteSize.y*0.5f, absoluteSize.x, absoluteSize.y);
						GUI.Label(rectCenter, titleCenter.text, labelStyle);
					}
	
					GUIUtility.RotateAroundPivot(-rotationAngle, new Vector2(rect.x + titleRight.absolutePosition.x, rect.y + titleRight.absolutePosition.y));
					if (((!string.IsNullOrEmpty(titleRight.text)) && !(titleRight.text == string.Empty)))
					{
						labelStyle.fontSize = titleRight.fontSize;
						labelStyle.normal.textColor = titleRight.textColor;
					 
						absoluteSize = labelStyle.CalcSize(new GUIContent(titleRight.text));
												
						Rect rectRight = new Rect(rect.x + titleRight.absolutePosition.x - absoluteSize.x*0.5f, rect.y + titleRight.absolutePosition.y - absoluteSize.y*0.5f, absoluteSize.x, absoluteSize.y);
						GUI.Label(rectRight, titleRight.text, labelStyle);
					}
	
					titleRight.fontSize = Mathf.Min(titleRight.fontSize, titleLeft.fontSize);
					titleLeft.fontSize = Mathf.Min(titleRight.fontSize, titleLeft.fontSize);
					
					GUI.matrix = lastMatrix;
					labelStyle.fontSize = lastFontSize;
					labelStyle.normal.textColor = lastLabelStyleColor;
				}
			}
		}
	}
	
	/// <summary>
	/// Only toggles the component; unlike FadeIn or Show, it leaves alpha and the fade state
	/// unchanged.
	/// </summary>
	public virtual void SetVisible(bool _visible)
	{
		enabled = _visible;
	}
	
	public virtual void OnDataLoaded() 
	{ 
		LoadTexts();
	}
	
	public virtual void OnReady() 
	{ 
		ready = true;
	}
	
	public virtual void OnEnable()
	{
		LoadTexts();
	}
	
	public virtual void OnDisable()
	{
	}
	
	public virtual void OnLanguageChanged(object[] _params)
	{ 
		LoadTexts();
	}
		
	public virtual void OnSkinChanged(object[] _params)
	{
	}

	/// <summary>
	/// Ids that were not loaded fall back to kConstants.STRING_TRIPLE_DOTS.
	/// </summary>
	protected virtual string GetText(string id)
	{
		string text = string.Empty;
		
		if (texts.ContainsKey(id))
			text = texts[id];
		else
			text = kConstants.STRING_TRIPLE_DOTS;

		return text;
	}

	/// <summary>
	/// texts is cleared first because Dictionary.Add throws on an existing key, and a repeated id
	/// within textIds would throw the same way. Ids from textIds take the JSON path. The three
	/// titles read the text attribute of child XMLChildren1, then of their own XMLChildren2, in the
	/// language XML.
	/// </summary>
	protected virtual void LoadTexts()
	{
		int i = 0;
		
		texts.Clear();
		
		for(i = 0; i < textIds.Length; i++)
			AddText(textIds[i]);

		AddText("titleLeft", new int[]{XMLChildren1, titleLeft.XMLChildren2}, "text");
		AddText("titleCenter", new int[]{XMLChildren1, titleCenter.XMLChildren2}, "text");
		AddText("titleRight", new int[]{XMLChildren1, titleRight.XMLChildren2}, "text");
	}

	protected virtual void AddText(string id)
	{
		AddText(id, new int[0]);
	}

	protected virtual void AddText(string id, int[] indexList)
	{
		AddText(id, indexList, id);
	}

	/// <summary>
	/// With indices, walks down the language XML from its root. An out-of-range index or a missing
	/// attribute stores a question mark. A null root stores nothing, so GetText later returns the
	/// triple dots. Right-to-left languages get converted text.
	/// </summary>
	protected virtual void AddText(string id, int[] indexList, string attrName)
	{
		int i = 0;
		
		if (indexList.Length > 0)
		{
			rootNode = kData.language.dataXML;
			
			if(rootNode != null)
			{
				XMLNode node = rootNode;
		
				for(i = 0; i < indexList.Length; i++)
				{
					if(node.children.Length > indexList[i])
						node = node.children[indexList[i]];
					else
					{
						node = null;
						break;
					}
				}
				
				if((node != null) && node.HasAttribute(attrName))
				{
					if (k.data.IsRightToLeft())
						texts.Add(id, kConverter.TextToRTL(node.attributes[attrName], this.GetType().Name + node.attributes[attrName]));
					else
						texts.Add(id, node.attributes[attrName]);
				}
				else
					texts.Add(id, "?");
			}
		}
		else
		{
			// An id that kUtils.StringEmpty rejects adds no entry.
			if (!kUtils.StringEmpty(id))
			{
				// Without indices the id is a slash-separated JSON path: menu/battle/title splits
				// into the prefix menu/battle/ and the last token title.
				string[] splitted = id.Split("/"[0]);

				string splittedId = string.Empty;
				string lastIdToken = string.Empty;

				for (i = 0; i < splitted.Length; i++)
				{
					if (i < splitted.Length - 1)
						splittedId += splitted[i] + "/";
					else
						lastIdToken = splitted[i];
				}

				// The full id must exist in the language JSON. A missing id, or any exception
				// while reading it, stores the triple dots instead.
				if (kJson.JsonContainsKey(kData.language.service, id))
				{
					try
					{
						JsonData root = kJson.JsonGetData(kData.language.service, splittedId);
						string text = kJson.JsonToString(root[lastIdToken]);
						if (kService.data.IsRightToLeft())
							text = kConverter.TextToRTL(text);
						texts.Add(id, text);
					}
					catch (Exception)
					{
						texts.Add(id, kConstants.STRING_TRIPLE_DOTS);
					}
				}
				else
					texts.Add(id, kConstants.STRING_TRIPLE_DOTS);
			}
		}
	}

}
