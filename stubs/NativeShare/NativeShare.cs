// Stand-in for the native share plug-in (not available here): the OS share sheet is not shown; a share is logged, as Application.OpenURL is.
using UnityEngine;

public class NativeShare : MonoBehaviour
{
	public void Share() { Debug.Log("NativeShare.Share"); }
}

public static class NativeShareOnPlatforms
{
	public static void Share(string text, string tag) { Debug.Log("NativeShareOnPlatforms.Share: " + text); }
}
