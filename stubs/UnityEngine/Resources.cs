// Stand-in for UnityEngine.Resources and TextAsset (Unity engine, not available here): reads src/Resources/ (a .guiskin file as a GUISkin) and the prefabs that the host registered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
		public TextAsset(byte[] bytes) { data = bytes; }
		public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		static string folder;

		// Stand-in only: the folder that holds the project's resources (src/Resources), found above the program by default.
		public static string folderPath
		{
			get
			{
				if (folder != null) return folder;
				for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources"))) return folder = Path.Combine(d.FullName, "src", "Resources");
				return null;
			}
			set { folder = value; }
		}

		// Stand-in only: the host registers the prefabs and assets that a scene would find under Resources.
		public static void Register(string path, Object asset) { registered[path] = asset; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			if (registered.TryGetValue(path, out Object asset)) return type.IsInstanceOfType(asset) ? asset : null;
			if (folderPath == null) return null;
			string dir = Path.Combine(folderPath, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Where(f => !f.EndsWith(".meta")).FirstOrDefault();
			if (file == null) return null;
			Object loaded = FromFile(file, type);
			if (loaded != null) loaded.name = Path.GetFileName(path);
			return type.IsInstanceOfType(loaded) ? loaded : null;
		}

		static Object FromFile(string file, Type type)
		{
			byte[] bytes = File.ReadAllBytes(file);
			string ext = Path.GetExtension(file).ToLowerInvariant();
			if (ext == ".png" || ext == ".jpg" || ext == ".jpeg")
			{
				var tex = new Texture2D(2, 2);
				tex.LoadImage(bytes);
				return tex;
			}
			if (ext == ".guiskin") return GUISkin.FromJson(Encoding.UTF8.GetString(bytes));
			return new TextAsset(bytes);
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}
}
