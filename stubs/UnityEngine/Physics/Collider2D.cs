// Stand-in for the engine's UnityEngine.Collider2D, BoxCollider2D: 2D collision shapes whose
// bounds, overlap and cast tests are computed from the transform (the shapes lie in the object's x/y plane).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Base of the 2D collision shapes.</summary>
	public class Collider2D : Behaviour
	{
		#region Properties
		/// <summary>Offset of the shape in the object's own space.</summary>
		public Vector2 offset { get; set; }

		/// <summary>The world-space box around the shape (no depth).</summary>
		public Bounds bounds
		{
			get
			{
				Vector2[] corners = WorldOutline();
				if (corners.Length == 0)
				{
					return new Bounds(transform.position, Vector3.zero);
				}
				float z = transform.position.z;
				Bounds b = new Bounds(new Vector3(corners[0].x, corners[0].y, z), Vector3.zero);
				foreach (Vector2 corner in corners)
				{
					b.Encapsulate(new Vector3(corner.x, corner.y, z));
				}
				return b;
			}
		}
		#endregion

		#region Methods
		/// <summary>True when the world point (x, y) is inside the shape.</summary>
		public virtual bool OverlapPoint(Vector2 point)
		{
			return false;
		}

		/// <summary>The shape as a convex polygon in world x/y, counter-clockwise; empty when it has none.</summary>
		internal virtual Vector2[] WorldOutline()
		{
			return new Vector2[0];
		}

		/// <summary>Every enabled 2D collider on an active object.</summary>
		internal static List<Collider2D> AllEnabled()
		{
			List<Collider2D> result = new List<Collider2D>();
			foreach (Collider2D collider in FindObjectsOfType<Collider2D>())
			{
				if (collider.enabled)
				{
					result.Add(collider);
				}
			}
			return result;
		}
		#endregion
	}

	/// <summary>A box-shaped 2D collider.</summary>
	public class BoxCollider2D : Collider2D
	{
		#region Properties
		/// <summary>Size of the box in the object's own space.</summary>
		public Vector2 size { get; set; } = Vector2.one;
		#endregion

		#region Methods
		public override bool OverlapPoint(Vector2 point)
		{
			Vector3 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
			Vector2 half = size * 0.5f;
			return local.x >= offset.x - half.x && local.x <= offset.x + half.x && local.y >= offset.y - half.y && local.y <= offset.y + half.y;
		}

		internal override Vector2[] WorldOutline()
		{
			Vector2 half = size * 0.5f;
			Vector2[] local =
			{
				new Vector2(offset.x - half.x, offset.y - half.y),
				new Vector2(offset.x + half.x, offset.y - half.y),
				new Vector2(offset.x + half.x, offset.y + half.y),
				new Vector2(offset.x - half.x, offset.y + half.y),
			};
			Vector2[] world = new Vector2[4];
			for (int i = 0; i < 4; i++)
			{
				world[i] = transform.TransformPoint(new Vector3(local[i].x, local[i].y, 0f));
			}
			return world;
		}
		#endregion
	}
}
