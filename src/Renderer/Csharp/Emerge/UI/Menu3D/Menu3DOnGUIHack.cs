/*
 * Copies the control bar's icon button style into iconStyle and sets its left and right margins to
 * padding scaled by kGlobals.skinSize. Update runs this once when the getControlButtonIconStyle
 * flag is ticked. In play mode it also runs every frame while k.controlBar exists and
 * updateIconStyle is true.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using RuntimeServices = Boo.Lang.Runtime.RuntimeServices;

[Serializable]
[ExecuteInEditMode]
public class Menu3DOnGUIHack : MonoBehaviour
{
    public GUIStyle iconStyle;

    public int padding = 5;

    public bool getControlButtonIconStyle;
    bool updateIconStyle = true;

    public virtual void Start()
    {
        if(Application.isPlaying)
        {

        }
    }

    public virtual void Update()
    {
        if (getControlButtonIconStyle)
        {
            GetControlButtonIconStyle();
            // Clearing the flag makes it a one-shot trigger that works in edit mode too.
            getControlButtonIconStyle = false;
        }

        if (Application.isPlaying)
            if (k.controlBar && updateIconStyle)
                GetControlButtonIconStyle();
    }

    public virtual void GetControlButtonIconStyle()
    {
        if (k.controlBar)
        {
            this.iconStyle = k.controlBar.GetControlButtonIconStyle();

            if (this.iconStyle != null)
            {
                // Example: padding 5 with skinSize 1.5 gives 7.5, and the int cast truncates it to
                // 7.
                this.iconStyle.margin.left = (int)(padding * kGlobals.skinSize);
                this.iconStyle.margin.right = (int)(padding * kGlobals.skinSize);
            }
        }
    }
    public virtual void Main() { }
}
