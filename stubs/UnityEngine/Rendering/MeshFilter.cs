// Stand-in for the engine's UnityEngine.MeshFilter: holds the mesh a MeshRenderer shows.
namespace UnityEngine
{
	/// <summary>Gives a GameObject its mesh.</summary>
	public sealed class MeshFilter : Component
	{
		#region Fields
		private Mesh m_Mesh;
		#endregion

		#region Properties
		/// <summary>The mesh as shared with other filters.</summary>
		public Mesh sharedMesh
		{
			get { return m_Mesh; }
			set { m_Mesh = value; }
		}

		/// <summary>This filter's own mesh: a shared one is copied on first read, as the engine does.</summary>
		public Mesh mesh
		{
			get
			{
				if (m_Mesh != null && !ReferenceEquals(m_Mesh.m_InstanceOwner, this))
				{
					Mesh copy = (Mesh)m_Mesh.CloneAsset();
					copy.name = m_Mesh.name + " Instance";
					copy.m_InstanceOwner = this;
					m_Mesh = copy;
				}
				return m_Mesh;
			}
			set
			{
				m_Mesh = value;
				if (value != null)
				{
					value.m_InstanceOwner = this;
				}
			}
		}
		#endregion
	}
}
