// Stand-in for the engine's UnityEngine.Collider and BoxCollider: 3D collision shapes, kept as state; their world
// bounds are computed from the transform.
namespace UnityEngine
{
	/// <summary>Base of the 3D collision shapes.</summary>
	public class Collider : Component
	{
		#region Fields
		private bool m_Enabled = true;
		#endregion

		#region Properties
		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		/// <summary>The world-space box around the shape.</summary>
		public Bounds bounds
		{
			get { return Renderer.TransformBounds(LocalBounds(), transform); }
		}
		#endregion

		#region Methods
		/// <summary>The shape's box in the object's own space.</summary>
		internal virtual Bounds LocalBounds()
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		#endregion
	}

	/// <summary>A box-shaped 3D collider.</summary>
	public class BoxCollider : Collider
	{
		#region Properties
		/// <summary>Centre of the box in the object's own space.</summary>
		public Vector3 center { get; set; }

		/// <summary>Size of the box in the object's own space.</summary>
		public Vector3 size { get; set; } = Vector3.one;
		#endregion

		#region Methods
		internal override Bounds LocalBounds()
		{
			return new Bounds(center, size);
		}
		#endregion
	}
}
