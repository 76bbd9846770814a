/*
 * Sets the alpha of this object's Image each frame from the target ScrollRect's vertical position.
 * It fades as a header when header is set and PageHolder has more than one child; otherwise the
 * Image is made fully transparent.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GalvoDexUIScrollRectBasedTextFader : MonoBehaviour
{
	
	public GameObject targetUIElement;
	public ScrollRectBasedFadeDirection directionForFade = ScrollRectBasedFadeDirection.Vertical;
	public Vector2 fadeMinMax = new Vector2(0.0f,1.0f);
    public bool header = false;
	
	void Update ()
	{
		if( targetUIElement )
		{
			ScrollRect scrollrect = targetUIElement.GetComponent<ScrollRect>();
			if( scrollrect != null)
			{	
				float scrollValue = scrollrect.verticalNormalizedPosition;

				if( directionForFade == ScrollRectBasedFadeDirection.Vertical )
				{
					Image img = GetComponent<Image>();
					if( img != null && GameObject.Find("PageHolder").transform.childCount > 1 && header == true){
						// With fadeMinMax at (0, 1) and a scroll of 0.3, the alpha becomes 0.7,
						// and no clamping is applied here.
						float def = (scrollValue - fadeMinMax.x) * (1/(fadeMinMax.y - fadeMinMax.x));
						float a = 1 - def;

						Color tempColor = img.color;
						tempColor.a = a;
						img.color = tempColor;
					}else{
						Debug.Log("2");
						float test = 0;
						Color tempColor = img.color;
						tempColor.a = test;
						img.color = tempColor;
					}
				}
			}
		}
	}
}
