// Stand-in for the Unity engine: UnityEngine.Random.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Random = new System.Random();

		public static int seed
		{
			set { s_Random = new System.Random(value); }
		}

		public static void InitState(int value)
		{
			seed = value;
		}

		public static float value
		{
			get { return (float)s_Random.NextDouble(); }
		}

		/// <summary>Integer range, max exclusive (returns min when max &lt;= min).</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : s_Random.Next(min, max);
		}

		/// <summary>Float range, both ends inclusive.</summary>
		public static float Range(float min, float max)
		{
			return min + (float)s_Random.NextDouble() * (max - min);
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				double a = s_Random.NextDouble() * System.Math.PI * 2, r = System.Math.Sqrt(s_Random.NextDouble());
				return new Vector2((float)(r * System.Math.Cos(a)), (float)(r * System.Math.Sin(a)));
			}
		}
	}
}
