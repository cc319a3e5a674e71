// Stand-in for the engine's UnityEngine.Physics2D: the 2D settings and the queries (ray cast, box cast, point overlap)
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
		public const int AllLayers = -1;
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
		/// <summary>The first collider a ray from origin along direction meets within distance.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			return Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			return Raycast(origin, direction, distance, DefaultRaycastLayers);
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return Cast(new[] { origin }, origin, direction, distance, layerMask);
		}

		/// <summary>The first collider a box (size, rotated by angle degrees) swept from origin along direction meets.</summary>
		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction)
		{
			return BoxCast(origin, size, angle, direction, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance)
		{
			return BoxCast(origin, size, angle, direction, distance, DefaultRaycastLayers);
		}

		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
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
			return Cast(box, origin, direction, distance, layerMask);
		}

		/// <summary>The first enabled collider containing the point; null when none does.</summary>
		public static Collider2D OverlapPoint(Vector2 point)
		{
			return OverlapPoint(point, DefaultRaycastLayers);
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask)
		{
			Collider2D[] all = OverlapPointAll(point, layerMask);
			return all.Length > 0 ? all[0] : null;
		}

		public static Collider2D[] OverlapPointAll(Vector2 point)
		{
			return OverlapPointAll(point, DefaultRaycastLayers);
		}

		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask)
		{
			List<Collider2D> result = new List<Collider2D>();
			foreach (Collider2D collider in Collider2D.AllEnabled())
			{
				if (InMask(collider, layerMask) && collider.OverlapPoint(point))
				{
					result.Add(collider);
				}
			}
			return result.ToArray();
		}
		#endregion

		#region Sweep
		/// <summary>
		/// Sweeps a convex shape (its world corners) along direction and returns the nearest collider it meets, by the
		/// separating-axis test on moving shapes. A shape that starts inside a collider hits it at distance 0.
		/// </summary>
		private static RaycastHit2D Cast(Vector2[] shape, Vector2 origin, Vector2 direction, float distance, int layerMask)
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
				if (!InMask(collider, layerMask))
				{
					continue;
				}
				Vector2[] target = collider.WorldOutline();
				if (target.Length == 0)
				{
					continue;
				}
				float enter;
				Vector2 normal;
				if (!SweepHit(shape, target, dir, distance, out enter, out normal) || enter >= bestDistance)
				{
					continue;
				}
				bestDistance = enter;
				Vector2 centroid = origin + dir * enter;
				best.collider = collider;
				best.distance = enter;
				best.fraction = float.IsInfinity(distance) || distance <= 0f ? 0f : enter / distance;
				best.normal = normal;
				best.centroid = centroid;
				best.point = ClosestPointOnOutline(target, centroid);
			}
			return best;
		}

		private static bool SweepHit(Vector2[] shape, Vector2[] target, Vector2 dir, float maxDistance, out float enter, out Vector2 normal)
		{
			List<Vector2> axes = new List<Vector2>();
			AddEdgeNormals(shape, axes);
			AddEdgeNormals(target, axes);
			axes.Add(new Vector2(-dir.y, dir.x));
			float tEnter = float.NegativeInfinity;
			float tExit = float.PositiveInfinity;
			normal = -dir;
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
				float axisEnter = Mathf.Min(t1, t2);
				float axisExit = Mathf.Max(t1, t2);
				if (axisEnter > tEnter)
				{
					tEnter = axisEnter;
					normal = speed > 0f ? -axis : axis;
				}
				tExit = Mathf.Min(tExit, axisExit);
			}
			if (tEnter < 0f)
			{
				tEnter = 0f;
				normal = -dir;
			}
			enter = tEnter;
			return tEnter <= tExit && tEnter <= maxDistance;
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

		private static Vector2 ClosestPointOnOutline(Vector2[] polygon, Vector2 point)
		{
			Vector2 best = polygon[0];
			float bestSqr = float.PositiveInfinity;
			for (int i = 0; i < polygon.Length; i++)
			{
				Vector2 a = polygon[i];
				Vector2 b = polygon[(i + 1) % polygon.Length];
				Vector2 ab = b - a;
				float t = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector2.Dot(point - a, ab) / ab.sqrMagnitude) : 0f;
				Vector2 candidate = a + ab * t;
				float sqr = (candidate - point).sqrMagnitude;
				if (sqr < bestSqr)
				{
					bestSqr = sqr;
					best = candidate;
				}
			}
			return best;
		}

		private static bool InMask(Collider2D collider, int layerMask)
		{
			return (layerMask & (1 << collider.gameObject.layer)) != 0;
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
