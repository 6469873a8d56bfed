// Stand-in for the Unity engine (UnityEngine): Random, one shared seedable generator (Range(int,int) excludes max, Range(float,float) includes it).
namespace UnityEngine
{
	public sealed class Random
	{
		private static System.Random generator = new System.Random();
		private static int currentSeed;

		public static int seed
		{
			get { return currentSeed; }
			set
			{
				currentSeed = value;
				generator = new System.Random(value);
			}
		}

		// A float in [0, 1], both ends included.
		public static float value
		{
			get { return (float)(generator.Next(0, 16777217) / 16777216.0); }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return generator.Next(min, max);
		}
	}
}
