// Stand-in for UnityEngine.Collider, BoxCollider, SphereCollider, MeshCollider and CharacterController (Unity engine, not available here):
// real shapes in world space, tested by their axis-aligned world bounds.
using System;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// The world-space box around the collider.
		public Bounds bounds { get { return WorldBounds(); } }

		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
		internal bool isActive { get { return enabled && !destroyed && gameObject != null && gameObject.activeInHierarchy && gameObject.inScene; } }

		// A ray that starts inside the collider does not hit it, as in Unity.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (!isActive || !bounds.IntersectRay(ray, out float distance) || distance < 0f || distance > maxDistance) return false;
			hitInfo = new RaycastHit(this, distance, ray.origin + ray.direction * distance);
			return true;
		}

		// The world box around a local box of this object's transform.
		internal Bounds TransformBox(Vector3 localCenter, Vector3 localSize)
		{
			Vector3 e = localSize * 0.5f;
			Vector3 min = Vector3.one * float.PositiveInfinity, max = Vector3.one * float.NegativeInfinity;
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = transform.TransformPoint(localCenter + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
				min = Vector3.Min(min, p);
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
			return new Bounds((min + max) * 0.5f, max - min);
		}

		// As in Unity, a collider that is added to an object with a mesh takes the mesh's shape (once, when it first becomes active).
		bool fitted;
		internal void MarkFitted() { fitted = true; }
		internal override void OnEnabled()
		{
			if (fitted) return;
			fitted = true;
			Mesh mesh = GetComponent<MeshFilter>()?.sharedMesh;
			if (mesh != null) FitTo(mesh);
		}
		internal virtual void FitTo(Mesh mesh) { }
	}

	public class BoxCollider : Collider
	{
		Vector3 centerField = Vector3.zero, sizeField = Vector3.one;

		public Vector3 center { get { return centerField; } set { centerField = value; MarkFitted(); } }
		public Vector3 size { get { return sizeField; } set { sizeField = value; MarkFitted(); } }

		internal override Bounds WorldBounds() { return TransformBox(centerField, sizeField); }
		internal override void FitTo(Mesh mesh) { centerField = mesh.bounds.center; sizeField = mesh.bounds.size; }
	}

	public class SphereCollider : Collider
	{
		Vector3 centerField = Vector3.zero;
		float radiusField = 0.5f;

		internal override Bounds WorldBounds()
		{
			Vector3 s = transform.lossyScale;
			float r = radiusField * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			return new Bounds(transform.TransformPoint(centerField), Vector3.one * (2f * r));
		}
		internal override void FitTo(Mesh mesh)
		{
			Vector3 e = mesh.bounds.extents;
			centerField = mesh.bounds.center;
			radiusField = Math.Max(e.x, Math.Max(e.y, e.z));
		}
	}

	public class MeshCollider : Collider
	{
		Mesh sharedMeshField;

		public Mesh sharedMesh { get { return sharedMeshField; } set { sharedMeshField = value; MarkFitted(); } }

		internal override Bounds WorldBounds() { return sharedMeshField == null ? base.WorldBounds() : TransformBox(sharedMeshField.bounds.center, sharedMeshField.bounds.size); }
		internal override void FitTo(Mesh mesh) { sharedMeshField = mesh; }
	}

	// An upright capsule (its box is tested), moved by Move: it stops at the boxes of the other colliders in the scene.
	public class CharacterController : Collider
	{
		const float Skin = 1e-4f;

		public float height { get; set; } = 2f;
		public float radius { get; set; } = 0.5f;
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 velocity { get; private set; }

		internal override Bounds WorldBounds()
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
			float h = Math.Max(height * Math.Abs(s.y), 2f * r);
			return new Bounds(transform.TransformPoint(center), new Vector3(2f * r, h, 2f * r));
		}

		// Moves along y, then x, then z; each part stops where the capsule's box would enter another collider's box.
		public CollisionFlags Move(Vector3 motion)
		{
			CollisionFlags flags = CollisionFlags.None;
			if (!isActive) return flags;
			Vector3 start = transform.position;
			Collider[] others = Physics.ActiveColliders().Where(c => c != this && !c.transform.IsChildOf(transform)).ToArray();
			for (int axis = 0; axis < 3; axis++)
			{
				int a = axis == 0 ? 1 : axis == 1 ? 0 : 2;
				float delta = Axis(motion, a);
				if (delta == 0f) continue;
				Bounds b = WorldBounds();
				float allowed = delta;
				foreach (Collider c in others)
				{
					Bounds o = c.bounds;
					if (!Overlaps(b, o, a)) continue;
					if (delta > 0f && Axis(b.max, a) <= Axis(o.min, a) + Skin) allowed = Math.Min(allowed, Math.Max(0f, Axis(o.min, a) - Axis(b.max, a)));
					else if (delta < 0f && Axis(b.min, a) >= Axis(o.max, a) - Skin) allowed = Math.Max(allowed, Math.Min(0f, Axis(o.max, a) - Axis(b.min, a)));
				}
				if (allowed != delta) flags |= a == 1 ? (delta < 0f ? CollisionFlags.Below : CollisionFlags.Above) : CollisionFlags.Sides;
				transform.position += new Vector3(a == 0 ? allowed : 0f, a == 1 ? allowed : 0f, a == 2 ? allowed : 0f);
			}
			velocity = Time.deltaTime > 0f ? (transform.position - start) / Time.deltaTime : Vector3.zero;
			return flags;
		}

		// Whether two boxes overlap on the two axes other than the one moved along.
		static bool Overlaps(Bounds b, Bounds o, int axis)
		{
			for (int i = 0; i < 3; i++)
				if (i != axis && (Axis(b.max, i) <= Axis(o.min, i) + Skin || Axis(b.min, i) >= Axis(o.max, i) - Skin)) return false;
			return true;
		}

		static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
	}
}
