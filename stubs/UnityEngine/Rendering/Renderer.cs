// Stand-in for the engine's UnityEngine.Renderer: what makes an object visible; here only state (material, enabled)
// and the world bounds computed from the transform and the shape's size. Nothing is drawn.
namespace UnityEngine
{
	/// <summary>Base of the components that draw something.</summary>
	public class Renderer : Component
	{
		#region Fields
		private bool m_Enabled = true;
		private Material[] m_Materials = new Material[0];
		#endregion

		#region Properties
		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		/// <summary>The first material, shared with other renderers using it.</summary>
		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				if (m_Materials.Length == 0)
				{
					m_Materials = new Material[1];
				}
				m_Materials[0] = value;
			}
		}

		/// <summary>This renderer's own first material: a shared one is copied on first read, as the engine does.</summary>
		public Material material
		{
			get
			{
				if (m_Materials.Length == 0 || m_Materials[0] == null)
				{
					return null;
				}
				m_Materials[0] = OwnCopy(m_Materials[0]);
				return m_Materials[0];
			}
			set { sharedMaterial = value; }
		}

		/// <summary>The box around what is drawn, in world space; empty at the origin while the object is inactive, as the engine reports.</summary>
		public Bounds bounds
		{
			get { return gameObject.activeInHierarchy ? TransformBounds(LocalBounds(), transform) : new Bounds(Vector3.zero, Vector3.zero); }
		}
		#endregion

		#region Bounds
		/// <summary>The box around what is drawn, in the object's own space; a point where there is no shape.</summary>
		protected virtual Bounds LocalBounds()
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}

		/// <summary>The world-space box around a local box's eight corners.</summary>
		internal static Bounds TransformBounds(Bounds local, Transform space)
		{
			Vector3 min = local.min;
			Vector3 max = local.max;
			Bounds world = new Bounds(space.TransformPoint(min), Vector3.zero);
			for (int i = 1; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z);
				world.Encapsulate(space.TransformPoint(corner));
			}
			return world;
		}
		#endregion

		#region Helpers
		private Material OwnCopy(Material shared)
		{
			if (ReferenceEquals(shared.m_InstanceOwner, this))
			{
				return shared;
			}
			Material copy = new Material(shared);
			copy.name = shared.name + " (Instance)";
			copy.m_InstanceOwner = this;
			return copy;
		}
		#endregion
	}
}
