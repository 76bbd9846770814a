// Stand-in for UnityEngine.Bounds (Unity engine, not available here): real math.
using System;
using System.Globalization;

namespace UnityEngine
{
	// An axis-aligned box, kept as its center and extents (half its size).
	public struct Bounds
	{
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }

		public Vector3 center { get => m_Center; set => m_Center = value; }
		public Vector3 extents { get => m_Extents; set => m_Extents = value; }
		public Vector3 size { get => m_Extents * 2f; set => m_Extents = value * 0.5f; }
		public Vector3 min => m_Center - m_Extents;
		public Vector3 max => m_Center + m_Extents;

		// Slab test. distance is where the ray enters the box; it is negative when the ray starts inside.
		public bool IntersectRay(Ray ray, out float distance)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			Vector3 lo = min, hi = max, o = ray.origin, d = ray.direction;
			bool hit = Slab(o.x, d.x, lo.x, hi.x, ref near, ref far) && Slab(o.y, d.y, lo.y, hi.y, ref near, ref far) && Slab(o.z, d.z, lo.z, hi.z, ref near, ref far) && far >= 0f;
			distance = hit ? near : 0f;
			return hit;
		}

		static bool Slab(float origin, float direction, float lo, float hi, ref float near, ref float far)
		{
			if (Math.Abs(direction) < 1e-12f) return origin >= lo && origin <= hi;
			float t1 = (lo - origin) / direction, t2 = (hi - origin) / direction;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "Center: {0}, Extents: {1}", m_Center, m_Extents);
	}
}
