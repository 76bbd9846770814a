/*
 * Hold a clicked 2D or 3D text with its region, and fade distances.
 */
using UnityEngine;

[System.Serializable]
public class TextClickStruct
{
    public kText2D text2D;
    public kText3D text3D;
    public TextRegion region = TextRegion.None;
}

[System.Serializable]
public class FadeDistanceStruct
{
    public float inner = 0.1f;
    public float outer = 100f;
}
