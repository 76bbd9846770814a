// Stand-in for UnityEngine.AnimationCurve (Unity engine, not available here): real math.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Keys sorted by time. Evaluate interpolates between two keys with their tangents (cubic Hermite)
	// and holds the first and last value outside the keys.
	[Serializable]
	public class AnimationCurve
	{
		readonly List<Keyframe> m_Keys = new List<Keyframe>();

		public Keyframe[] keys => m_Keys.ToArray();
		public int length => m_Keys.Count;

		// Inserts the key in time order and returns its index; -1 when a key already sits at that time.
		public int AddKey(Keyframe key)
		{
			int index = 0;
			while (index < m_Keys.Count && m_Keys[index].time < key.time) index++;
			if (index < m_Keys.Count && m_Keys[index].time == key.time) return -1;
			m_Keys.Insert(index, key);
			return index;
		}

		public float Evaluate(float time)
		{
			if (m_Keys.Count == 0) return 0f;
			Keyframe first = m_Keys[0], last = m_Keys[m_Keys.Count - 1];
			if (time <= first.time) return first.value;
			if (time >= last.time) return last.value;
			int i = 1;
			while (m_Keys[i].time < time) i++;
			Keyframe k0 = m_Keys[i - 1], k1 = m_Keys[i];
			// An infinite tangent makes a step: the value holds until the next key.
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
			float dt = k1.time - k0.time;
			float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
			float m0 = k0.outTangent * dt, m1 = k1.inTangent * dt;
			return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * m0 + (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * m1;
		}
	}
}
