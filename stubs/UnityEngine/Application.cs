// Stand-in for UnityEngine.Application (Unity engine, not available here): data paths in a host-set folder, logged OpenURL/ExternalEval, Quit flag.
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, NaCl = 12 }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English = 10 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		static LogCallback logCallback;
		static string folder;

		// Stand-in only: the folder that holds the data paths; the host sets it.
		public static string dataFolder
		{
			get { return folder ?? (folder = Path.Combine(Path.GetTempPath(), "galvodex-player")); }
			set { folder = value; }
		}
		internal static bool quitRequested;
		public static bool isQuitRequested { get { return quitRequested; } }

		public static bool isPlaying { get; set; } = true;
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string dataPath { get { return Dir("Data"); } }
		public static string persistentDataPath { get { return Dir("Persistent"); } }
		public static string absoluteURL { get; set; } = "";
		public static string unityVersion { get { return "4.6.9f1"; } }
		public static int targetFrameRate { get; set; } = -1;
		public static int loadedLevel { get; private set; }
		public static string loadedLevelName { get; private set; } = "";
		// Stand-in only: the host loads a level by index or name (null: keep the scene).
		public static System.Action<int, string> levelLoader;

		static Application()
		{
			EngineLoop.onReset += () =>
			{
				isPlaying = true; platform = RuntimePlatform.Android; systemLanguage = SystemLanguage.English;
				internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; targetFrameRate = -1; logCallback = null;
			};
		}

		static string Dir(string name)
		{
			string path = Path.Combine(dataFolder, name);
			// Unlike Unity, reading dataPath or persistentDataPath here creates that folder under
			// dataFolder.
			Directory.CreateDirectory(path);
			return path;
		}

		/// <summary>
		/// Unity closes the player here; this stub only sets isQuitRequested and logs the call.
		/// </summary>
		public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
		/// <summary>
		/// Unity opens the link; this stub only logs it, and ExternalEval and ExternalCall likewise
		/// run nothing.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		public static void ExternalEval(string script) { Debug.Log("Application.ExternalEval: " + script); }
		public static void ExternalCall(string functionName, params object[] args) { Debug.Log("Application.ExternalCall: " + functionName); }
		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
		internal static void RaiseLog(string condition, string stackTrace, LogType type) { logCallback?.Invoke(condition, stackTrace, type); }

		public static void LoadLevel(int index) { loadedLevel = index; levelLoader?.Invoke(index, null); }
		public static void LoadLevel(string name) { loadedLevelName = name; levelLoader?.Invoke(-1, name); }
	}
}
