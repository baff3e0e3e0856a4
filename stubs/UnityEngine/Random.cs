// Stand-in for UnityEngine's Random (engine not available here): a System.Random that
// InitState(seed) reseeds, so the host and the tests can repeat a run.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed)
		{
			rng = new System.Random(seed);
		}

		// A float in [0, 1], both ends included.
		public static float value
		{
			get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); }
		}

		// min included, max included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// min included, max excluded; min when they are equal.
		public static int Range(int min, int max)
		{
			if (min == max)
				return min;
			if (min < max)
				return rng.Next(min, max);
			return min - rng.Next(0, min - max);
		}
	}
}
