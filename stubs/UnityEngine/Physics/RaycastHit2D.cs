// Stand-in for the engine's UnityEngine.RaycastHit2D: what a 2D cast hit.
namespace UnityEngine
{
	/// <summary>The result of a 2D ray or shape cast; collider is null when nothing was hit.</summary>
	public struct RaycastHit2D
	{
		#region Properties
		public Collider2D collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		/// <summary>World point of contact.</summary>
		public Vector2 point { get; internal set; }
		/// <summary>Surface normal at the contact.</summary>
		public Vector2 normal { get; internal set; }
		/// <summary>Distance travelled along the cast to the contact.</summary>
		public float distance { get; internal set; }
		/// <summary>Distance over the cast's length.</summary>
		public float fraction { get; internal set; }
		/// <summary>Where the cast shape's centre was at the contact.</summary>
		public Vector2 centroid { get; internal set; }
		#endregion

		#region Operators
		/// <summary>True when something was hit.</summary>
		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.collider != null;
		}
		#endregion
	}
}
