// Stand-in for UnityEngine.Time (Unity engine, not available here): each frame advances frameCount by one and time by a fixed deltaTime scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		// Stand-in only: the unscaled length of one frame.
		public static float frameLength = 0.02f;

		public static int frameCount { get; private set; }
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeScale { get; set; } = 1f;

		internal static void BeginFrame()
		{
			frameCount++;
			unscaledDeltaTime = frameLength;
			unscaledTime += frameLength;
			deltaTime = frameLength * timeScale;
			time += deltaTime;
		}

		internal static void ResetClock()
		{
			frameCount = 0;
			time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
			timeScale = 1f;
		}
	}
}
