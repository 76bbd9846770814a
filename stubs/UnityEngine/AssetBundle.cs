// Stand-in for UnityEngine.AssetBundle and AssetBundleRequest (Unity engine, not available here): a bundle file's bytes name a prefab that the host registered; that prefab is the main asset.
using System;
using System.Text;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		readonly string assetPath;
		readonly Object main;

		AssetBundle(string assetPath)
		{
			this.assetPath = assetPath;
			main = assetPath.Length == 0 ? null : Resources.Load(assetPath);
			name = assetPath;
		}

		// The bytes, read as UTF-8 text and trimmed, are the path under which the host registered the prefab (Resources.Register).
		internal static AssetBundle FromBytes(byte[] bytes)
		{
			return new AssetBundle(Encoding.UTF8.GetString(bytes ?? new byte[0]).Trim().TrimStart('\uFEFF').Trim());
		}

		public Object mainAsset { get { return main; } }

		// The main asset is the bundle's only asset; it is found by its name or its path, in any case.
		public Object Load(string name, Type type) { return Holds(name) && type.IsInstanceOfType(main) ? main : null; }
		public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest(Load(name, type)); }

		// The bundle goes; the registered prefab stays, since the host may load the bundle again.
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }

		bool Holds(string name)
		{
			if (main == null || name == null) return false;
			return string.Equals(name, main.name, StringComparison.OrdinalIgnoreCase) || string.Equals(name, assetPath, StringComparison.OrdinalIgnoreCase)
				|| assetPath.EndsWith("/" + name, StringComparison.OrdinalIgnoreCase);
		}
	}

	public sealed class AssetBundleRequest : AsyncOperation
	{
		readonly Object loaded;

		internal AssetBundleRequest(Object asset) { loaded = asset; isDone = true; }

		public Object asset { get { return loaded; } }
	}
}
