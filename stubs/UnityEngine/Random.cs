// Stand-in for the Unity engine: random numbers.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_random = new System.Random();

		public static float Range(float min, float max)
		{
			return min + (float)s_random.NextDouble() * (max - min);
		}
	}
}
