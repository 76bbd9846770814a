// Stand-in for UnityEngine.Physics, RaycastHit and LayerMask (Unity engine, not available here): rays are tested for real against the
// world bounds of the scene's active colliders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		internal RaycastHit(Collider collider, float distance, Vector3 point) { this.collider = collider; this.distance = distance; this.point = point; }

		public Collider collider { get; private set; }
		public float distance { get; set; }
		public Vector3 point { get; set; }
	}

	public static class Physics
	{
		// Every enabled collider on an active scene object whose layer is in the mask; a ray that starts inside a collider does not hit it.
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in ActiveColliders())
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out RaycastHit hit, maxDistance)) hits.Add(hit);
			return hits.OrderBy(h => h.distance).ToArray();
		}

		// The nearest hit.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		internal static IEnumerable<Collider> ActiveColliders()
		{
			foreach (GameObject go in GameObject.sceneObjects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (c is Collider col && col.isActive) yield return col;
			}
		}
	}

	public struct LayerMask
	{
		// Unity's built-in layers; the project's own (8..31) are set by the host, as the project's tag manager would.
		static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? layerNames[layer] : ""; }

		// Stand-in only: names a project layer.
		public static void SetLayerName(int layer, string name) { layerNames[layer] = name ?? ""; }
	}
}
