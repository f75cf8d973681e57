// Stand-in for UnityEngine.Random: Unity's static random numbers, drawn from a System.Random.
namespace UnityEngine
{
	public static class Random
	{
		static int s_Seed = System.Environment.TickCount;
		static System.Random s_Rng = new System.Random(s_Seed);

		// Both ends included, as in Unity.
		public static float value { get { return (float)(s_Rng.Next(0x1000001) / (double)0x1000000); } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		// max is excluded unless it equals min; reversed bounds give a value in (max, min].
		public static int Range(int min, int max)
		{
			if (min < max) return s_Rng.Next(min, max);
			return min == max ? min : max + 1 + s_Rng.Next(min - max);
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 p;
				do p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (p.sqrMagnitude > 1f);
				return p;
			}
		}
		public static Vector3 onUnitSphere
		{
			get
			{
				Vector3 p;
				do p = insideUnitSphere; while (p.sqrMagnitude < 1E-06f);
				return p.normalized;
			}
		}
	}
}
