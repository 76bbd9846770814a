// Stand-in for UnityEngine.Material and Shader (Unity engine, not available here): a material keeps the properties set on it; shaders are names.
using System.Collections.Generic;

namespace UnityEngine
{
	// A property that was never set reads as its type's default (a clear color, 0, no texture): no shader defaults are known here.
	public class Material : Object
	{
		List<string> propertyNames = new List<string>();
		List<object> propertyValues = new List<object>();
		[System.NonSerialized] internal Renderer owner;

		Material() { }
		public Material(Shader shader) { this.shader = shader; name = ""; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
			propertyNames.AddRange(source.propertyNames);
			propertyValues.AddRange(source.propertyValues);
		}

		public Shader shader { get; set; }
		// -1: the shader's own queue (not known here), until one is set.
		public int renderQueue { get; set; } = -1;

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return Get<Texture>("_MainTex"); } set { Set("_MainTex", value); } }

		public void SetColor(string propertyName, Color color) { Set(propertyName, color); }
		public Color GetColor(string propertyName) { return Get<Color>(propertyName); }
		public void SetTexture(string propertyName, Texture texture) { Set(propertyName, texture); }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName); }
		public void SetFloat(string propertyName, float value) { Set(propertyName, value); }
		public float GetFloat(string propertyName) { return Get<float>(propertyName); }
		public void SetTextureOffset(string propertyName, Vector2 offset) { Set(propertyName + " offset", offset); }
		public void SetTextureScale(string propertyName, Vector2 scale) { Set(propertyName + " scale", scale); }
		public Vector2 GetTextureOffset(string propertyName) { return Get<Vector2>(propertyName + " offset"); }
		public Vector2 GetTextureScale(string propertyName) { return Get<Vector2>(propertyName + " scale"); }

		// No shader's property list is known here: a material has the properties that were set on it.
		public bool HasProperty(string propertyName) { return propertyNames.Contains(propertyName); }

		void Set(string key, object value)
		{
			int i = propertyNames.IndexOf(key);
			if (i < 0) { propertyNames.Add(key); propertyValues.Add(value); }
			else propertyValues[i] = value;
		}
		T Get<T>(string key)
		{
			int i = propertyNames.IndexOf(key);
			return i >= 0 && propertyValues[i] is T value ? value : default(T);
		}
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, Matrix4x4> globalMatrices = new Dictionary<string, Matrix4x4>();

		Shader() { }

		public static int globalMaximumLOD { get; set; } = int.MaxValue;

		// The same Shader object for the same name.
		public static Shader Find(string name)
		{
			if (name == null) return null;
			if (!shaders.TryGetValue(name, out Shader shader)) shaders[name] = shader = new Shader { name = name };
			return shader;
		}

		public static void SetGlobalMatrix(string propertyName, Matrix4x4 mat) { globalMatrices[propertyName] = mat; }
		public static Matrix4x4 GetGlobalMatrix(string propertyName) { return globalMatrices.TryGetValue(propertyName, out Matrix4x4 m) ? m : Matrix4x4.identity; }
	}
}
