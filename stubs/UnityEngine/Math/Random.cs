// Stand-in for UnityEngine.Random (Unity engine, not available here): real math.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random generator = new System.Random();

		// A float between min and max.
		public static float Range(float min, float max) => min + (max - min) * (float)generator.NextDouble();

		// An int from min up to, but not including, max; min when the range is empty.
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			return min < max ? generator.Next(min, max) : min - generator.Next(0, min - max);
		}
	}
}
