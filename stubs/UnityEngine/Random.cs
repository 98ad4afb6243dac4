// Stand-in for the Unity engine: Random, one seedable generator for the whole engine.
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random _rng = new System.Random();

		public static void InitState(int seed)
		{
			_rng = new System.Random(seed);
		}

		// Maximum excluded.
		public static int Range(int min, int max)
		{
			return _rng.Next(min, max);
		}

		// Both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// 0..1, both ends included.
		public static float value
		{
			get { return (float)(_rng.Next() / (double)(int.MaxValue - 1)); }
		}
	}
}
