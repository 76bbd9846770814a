// Stand-in for Water (Unity's Standard Assets, Pro water; not available here): keeps its water mode; nothing is drawn.
using UnityEngine;

public class Water : MonoBehaviour
{
	public enum WaterMode { Simple = 0, Reflective = 1, Refractive = 2 }

	public WaterMode m_WaterMode = WaterMode.Refractive;
}
