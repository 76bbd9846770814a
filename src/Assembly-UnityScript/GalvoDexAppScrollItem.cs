/*
 * Turns off this item's Canvas while the item lies farther from the scene's center marker than the
 * screen height. Start looks up the Canvas and the "Scroll" ScrollRect, and Update re-checks the
 * distance every frame.
 */
#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 414
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class GalvoDexAppScrollItem : MonoBehaviour
{
    public Transform center;
    private float distance;
    private Canvas thisCanvas;
    private ScrollRect thisScroll;
    public float distanceTreshold;
    public Vector2 prevScreen;

    public GalvoDexAppScrollItem() {}

    public virtual void Awake()
    {
        center = UnityEngine.Object.FindObjectOfType<GalvodexAppCenterDummy>().gameObject.transform;
    }

    public virtual void Start()
    {
        thisCanvas = GetComponent<Canvas>();
        thisScroll = UnityEngine.GameObject.Find( "Scroll" ).GetComponent<ScrollRect>();

        prevScreen.x = Screen.width;
        prevScreen.y = Screen.height;
        distanceTreshold = Screen.height;
    }

    public virtual void Update()
    {
        if(thisScroll)
        {
           // With no "Scroll" object found, the canvas is never toggled. World distance is
           // compared directly with Screen.height.
           distance = Vector3.Distance( center.position , transform.position );
           if(!( distance <= distanceTreshold ) ) thisCanvas.enabled = false;
           else thisCanvas.enabled = true;
        }

        // After a resolution change the threshold is updated to the new height, for example from
        // 1920 to 1080, so farther items get hidden.
        if( prevScreen.x != Screen.width || prevScreen.y != Screen.height )
        {
            distanceTreshold = Screen.height;
            prevScreen.x = Screen.width;
            prevScreen.y = Screen.height;
        }
    }

    public virtual void Main() {}
}
