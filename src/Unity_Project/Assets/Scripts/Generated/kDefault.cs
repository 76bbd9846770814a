/// <summary>
/// Minimal kAsset subclass: a public int field and a Foo method that always returns 0.
/// </summary>
[System.Serializable]
[UnityEngine.AddComponentMenu("Teltatix Assets NG/Misc/Default")]
public class kDefault : kAsset {
    public int foo;
    public kDefault() {
    }
    public virtual int Foo(int arg1, int arg2) {
        return 0;
    }
    public override void Main() {
    }
}
