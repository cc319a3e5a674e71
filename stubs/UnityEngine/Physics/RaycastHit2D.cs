// Stand-in for the engine's UnityEngine.RaycastHit2D: what a 2D cast hit.
namespace UnityEngine
{
	/// <summary>The result of a 2D ray or shape cast; collider is null when nothing was hit.</summary>
	public struct RaycastHit2D
	{
		#region Properties
		public Collider2D collider { get; internal set; }
		/// <summary>Distance travelled along the cast to the contact.</summary>
		public float distance { get; internal set; }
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
