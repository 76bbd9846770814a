// Stand-in for UnityEngine.Keyframe (Unity engine, not available here): real math.
namespace UnityEngine
{
	// One key of an AnimationCurve: a value at a time, with the slopes on either side.
	public struct Keyframe
	{
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }

		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
	}
}
