/// <summary>
/// Scene note holding editable text with a placeholder default, drawn in the scene view as the
/// "Gizmo Comment" icon at its position.
/// </summary>
[System.Serializable]
[UnityEngine.AddComponentMenu("Teltatix Assets NG/Misc/Comment")]
public class kComment : kAsset {
    public string text;
    public kComment() {
        text = "Type your comment here...";
    }
    public override void OnDrawGizmos() {
        UnityEngine.Gizmos.DrawIcon(((UnityEngine.Component)(this)).transform.position, "Gizmo Comment");
    }
    public override void Main() {
    }
}
