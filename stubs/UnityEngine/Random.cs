// Stands in for UnityEngine.Random of the Unity engine: Range(int,int) excludes max, Range(float,float) includes it.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }

		// 0..1, both inclusive
		public static float value => rng.Next(0, 0x1000001) / (float)0x1000000;

		public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
		public static float Range(float min, float max) => min + (max - min) * value;
	}
}
