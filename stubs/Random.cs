// Stand-in for the Unity engine (UnityEngine): Random. Plain replacement so the game's scripts build and run without Unity.
// Backed by System.Random with a fixed default seed so runs are reproducible; the host re-seeds with InitState.
namespace UnityEngine
{
	public static class Random
	{
		internal const int DefaultSeed = 12345;
		static System.Random rng = new System.Random(DefaultSeed);

		public static void InitState(int seed) { rng = new System.Random(seed); }

		// In [0, 1], both ends included (2^24 + 1 evenly spaced values).
		public static float value => rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);

		// Both ends included.
		public static float Range(float min, float max) => min + (max - min) * value;

		// min included, max excluded; returns min when they are equal; (max, min] when max < min.
		public static int Range(int min, int max) => max >= min ? (max == min ? min : rng.Next(min, max)) : min - rng.Next(0, min - max);
	}
}
