// Stand-in for the engine's UnityEngine.Random: a seeded pseudo-random source.
using System;

namespace UnityEngine
{
	/// <summary>Pseudo-random numbers, as the engine offers them.</summary>
	public static class Random
	{
		#region Fields
		private static System.Random s_Random = new System.Random();
		#endregion

		#region Values
		/// <summary>A float in [0, 1], both ends included.</summary>
		public static float value { get { return (float)(s_Random.Next(0, 16777217) / 16777216.0); } }

		/// <summary>A float in [min, max], both ends included.</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }

		/// <summary>An int in [min, max), max excluded; min when max is not above it.</summary>
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return s_Random.Next(min, max);
		}

		/// <summary>A random point inside or on the circle of radius 1.</summary>
		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = s_Random.NextDouble() * Math.PI * 2.0;
				double radius = Math.Sqrt(value);
				return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
			}
		}

		/// <summary>A random point on the sphere of radius 1.</summary>
		public static Vector3 onUnitSphere
		{
			get
			{
				double z = s_Random.NextDouble() * 2.0 - 1.0;
				double angle = s_Random.NextDouble() * Math.PI * 2.0;
				double r = Math.Sqrt(1.0 - z * z);
				return new Vector3((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)), (float)z);
			}
		}

		public static Quaternion rotation
		{
			get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); }
		}
		#endregion
	}
}
