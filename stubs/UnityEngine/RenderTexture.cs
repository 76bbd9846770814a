// Stand-in for UnityEngine.RenderTexture (Unity engine, not available here): a texture of a size that nothing renders into.
namespace UnityEngine
{
	public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }

	public class RenderTexture : Texture
	{
		static RenderTexture() { EngineLoop.onReset += () => active = null; }

		RenderTexture() { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
		}

		public int antiAliasing { get; set; } = 1;
		public static RenderTexture active { get; set; }
	}
}
