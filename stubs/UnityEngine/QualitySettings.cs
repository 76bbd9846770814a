// Stand-in for UnityEngine.QualitySettings and QualityLevel (Unity engine, not available here): Unity's default quality levels; the current one is what was set.
namespace UnityEngine
{
	public enum QualityLevel { Fast = 1 }

	public static class QualitySettings
	{
		static readonly string[] levelNames = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		// Unity starts a desktop player at its highest level.
		static int level = levelNames.Length - 1;

		public static string[] names { get { return (string[])levelNames.Clone(); } }
		public static int antiAliasing { get; set; }

		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = Mathf.Clamp(index, 0, levelNames.Length - 1); }
	}
}
