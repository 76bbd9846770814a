/// <summary>
/// Empty kAsset subclass that adds no state and overrides Main with an empty body.
/// </summary>
[System.Serializable]
[UnityEngine.AddComponentMenu("Teltatix Assets NG/Misc/Test")]
public class kTest : kAsset {
    public kTest() {
    }
    public override void Main() {
    }
}
