// Stand-in for UnityEngine.PrimitiveType and GameObject.CreatePrimitive (Unity engine, not available here): Unity's built-in shapes as
// a mesh of their size, a renderer with the default material, and the matching collider.
namespace UnityEngine
{
	public enum PrimitiveType { Quad = 5 }

	public sealed partial class GameObject
	{
		static Material defaultDiffuse;

		// A quad is 1 x 1 in its x-y plane, facing -z; Unity gives it a MeshCollider.
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var go = new GameObject(type.ToString());
			var mesh = new Mesh { name = type.ToString(), bounds = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f)) };
			go.AddComponent<MeshFilter>().sharedMesh = mesh;
			if (defaultDiffuse == null) defaultDiffuse = new Material(Shader.Find("Diffuse")) { name = "Default-Diffuse", color = Color.white };
			go.AddComponent<MeshRenderer>().sharedMaterial = defaultDiffuse;
			go.AddComponent<MeshCollider>().sharedMesh = mesh;
			return go;
		}
	}
}
