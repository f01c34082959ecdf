// Stand-in for the Unity engine: UnityEngine.Random (real pseudo-random numbers; Range(int, int)
// excludes its maximum, Range(float, float) includes it).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_kRandom = new System.Random();

		public static float value { get { return (float)(s_kRandom.Next(0, 16777217) / 16777216.0); } }

		public static int Range(int min, int max)
		{
			if (min >= max) return min;
			return s_kRandom.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}
	}
}
