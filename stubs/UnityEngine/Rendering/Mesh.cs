// Stand-in for the engine's UnityEngine.Mesh: vertex data kept in memory; nothing is drawn.
using System;

namespace UnityEngine
{
	/// <summary>The vertices of a shape and the box around them.</summary>
	public sealed class Mesh : Object
	{
		#region Fields
		private Vector3[] m_Vertices = new Vector3[0];
		private Bounds m_Bounds;

		/// <summary>The filter this mesh was copied for (or given to) through MeshFilter.mesh, if any.</summary>
		internal MeshFilter m_InstanceOwner;
		#endregion

		#region Properties
		/// <summary>A copy of the vertex positions; setting them recomputes the bounds, as the engine does.</summary>
		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set
			{
				m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0];
				RecalculateBounds();
			}
		}

		/// <summary>The box around the vertices, in the mesh's own space.</summary>
		public Bounds bounds
		{
			get { return m_Bounds; }
			set { m_Bounds = value; }
		}
		#endregion

		#region Methods
		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0)
			{
				m_Bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			for (int i = 1; i < m_Vertices.Length; i++)
			{
				b.Encapsulate(m_Vertices[i]);
			}
			m_Bounds = b;
		}
		#endregion

		#region Copying
		internal override Object CloneAsset()
		{
			Mesh copy = new Mesh();
			copy.name = name;
			copy.m_Vertices = (Vector3[])m_Vertices.Clone();
			copy.m_Bounds = m_Bounds;
			return copy;
		}
		#endregion
	}
}
