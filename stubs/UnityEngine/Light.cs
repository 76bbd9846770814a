// Stand-in for UnityEngine.Light, LightmapData and LightmapSettings (Unity engine, not available here): they keep what is set; nothing is lit.
namespace UnityEngine
{
	public enum LightShadows { None = 0, Soft = 2 }

	public class Light : Behaviour
	{
		public LightShadows shadows { get; set; } = LightShadows.None;
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapFar { get; set; }
		public Texture2D lightmapNear { get; set; }
	}

	// The scene's lightmaps; EngineLoop.Reset clears them with the scene.
	public static class LightmapSettings
	{
		static LightmapData[] lightmapsField = new LightmapData[0];

		static LightmapSettings() { EngineLoop.onReset += () => lightmapsField = new LightmapData[0]; }

		public static LightmapData[] lightmaps
		{
			get { return lightmapsField; }
			set { lightmapsField = value ?? new LightmapData[0]; }
		}
	}
}
