// Stand-in for the engine's UnityEngine.Physics2D: the 2D settings and the queries (box cast, point overlap)
// computed over the enabled 2D colliders on active objects. No bodies are simulated.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>2D physics settings and queries.</summary>
	public static class Physics2D
	{
		#region Constants
		/// <summary>Every layer but "Ignore Raycast".</summary>
		public const int DefaultRaycastLayers = -5;
		#endregion

		#region Fields
		private static readonly Vector2 DEFAULT_GRAVITY = new Vector2(0f, -9.81f);
		private static Vector2 s_Gravity = DEFAULT_GRAVITY;
		#endregion

		#region Properties
		/// <summary>Gravity applied to 2D bodies.</summary>
		public static Vector2 gravity
		{
			get { return s_Gravity; }
			set { s_Gravity = value; }
		}
		#endregion

		#region Queries
		/// <summary>The first collider a box (size, rotated by angle degrees) swept from origin along direction meets.</summary>
		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction)
		{
			Quaternion rotation = Quaternion.Euler(0f, 0f, angle);
			Vector2 half = size * 0.5f;
			Vector2[] box =
			{
				origin + (Vector2)(rotation * new Vector3(-half.x, -half.y, 0f)),
				origin + (Vector2)(rotation * new Vector3(half.x, -half.y, 0f)),
				origin + (Vector2)(rotation * new Vector3(half.x, half.y, 0f)),
				origin + (Vector2)(rotation * new Vector3(-half.x, half.y, 0f)),
			};
			return Cast(box, direction);
		}

		/// <summary>The first enabled collider containing the point; null when none does.</summary>
		public static Collider2D OverlapPoint(Vector2 point)
		{
			foreach (Collider2D collider in Collider2D.AllEnabled())
			{
				if (InMask(collider) && collider.OverlapPoint(point))
				{
					return collider;
				}
			}
			return null;
		}
		#endregion

		#region Sweep
		/// <summary>
		/// Sweeps a convex shape (its world corners) along direction, without end, and returns the nearest collider it meets, by the
		/// separating-axis test on moving shapes. A shape that starts inside a collider hits it at distance 0.
		/// </summary>
		private static RaycastHit2D Cast(Vector2[] shape, Vector2 direction)
		{
			RaycastHit2D best = new RaycastHit2D();
			Vector2 dir = direction.normalized;
			if (dir == Vector2.zero)
			{
				return best;
			}
			float bestDistance = float.PositiveInfinity;
			foreach (Collider2D collider in Collider2D.AllEnabled())
			{
				if (!InMask(collider))
				{
					continue;
				}
				Vector2[] target = collider.WorldOutline();
				if (target.Length == 0)
				{
					continue;
				}
				float enter;
				if (!SweepHit(shape, target, dir, out enter) || enter >= bestDistance)
				{
					continue;
				}
				bestDistance = enter;
				best.collider = collider;
				best.distance = enter;
			}
			return best;
		}

		private static bool SweepHit(Vector2[] shape, Vector2[] target, Vector2 dir, out float enter)
		{
			List<Vector2> axes = new List<Vector2>();
			AddEdgeNormals(shape, axes);
			AddEdgeNormals(target, axes);
			axes.Add(new Vector2(-dir.y, dir.x));
			float tEnter = float.NegativeInfinity;
			float tExit = float.PositiveInfinity;
			foreach (Vector2 axis in axes)
			{
				float aMin, aMax, bMin, bMax;
				Project(shape, axis, out aMin, out aMax);
				Project(target, axis, out bMin, out bMax);
				float speed = Vector2.Dot(dir, axis);
				if (Mathf.Abs(speed) < 1E-07f)
				{
					if (aMax < bMin || aMin > bMax)
					{
						enter = 0f;
						return false;
					}
					continue;
				}
				float t1 = (bMin - aMax) / speed;
				float t2 = (bMax - aMin) / speed;
				tEnter = Mathf.Max(tEnter, Mathf.Min(t1, t2));
				tExit = Mathf.Min(tExit, Mathf.Max(t1, t2));
			}
			enter = Mathf.Max(tEnter, 0f);
			return enter <= tExit;
		}

		private static void AddEdgeNormals(Vector2[] polygon, List<Vector2> axes)
		{
			for (int i = 0; i < polygon.Length && polygon.Length > 1; i++)
			{
				Vector2 edge = polygon[(i + 1) % polygon.Length] - polygon[i];
				Vector2 axis = new Vector2(edge.y, -edge.x).normalized;
				if (axis != Vector2.zero)
				{
					axes.Add(axis);
				}
			}
		}

		private static void Project(Vector2[] polygon, Vector2 axis, out float min, out float max)
		{
			min = float.PositiveInfinity;
			max = float.NegativeInfinity;
			foreach (Vector2 point in polygon)
			{
				float p = Vector2.Dot(point, axis);
				min = Mathf.Min(min, p);
				max = Mathf.Max(max, p);
			}
		}

		private static bool InMask(Collider2D collider)
		{
			return (DefaultRaycastLayers & (1 << collider.gameObject.layer)) != 0;
		}
		#endregion

		#region Reset
		internal static void ResetSettings()
		{
			s_Gravity = DEFAULT_GRAVITY;
		}
		#endregion
	}
}
