// Stand-in for the engine's UnityEngine.Mesh: vertex data kept in memory; nothing is drawn.
using System;

namespace UnityEngine
{
	/// <summary>Vertices, triangles and per-vertex data of a shape.</summary>
	public sealed class Mesh : Object
	{
		#region Fields
		private Vector3[] m_Vertices = new Vector3[0];
		private int[] m_Triangles = new int[0];
		private Vector2[] m_Uv = new Vector2[0];
		private Vector3[] m_Normals = new Vector3[0];
		private Color[] m_Colors = new Color[0];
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

		public int vertexCount { get { return m_Vertices.Length; } }

		public int[] triangles
		{
			get { return (int[])m_Triangles.Clone(); }
			set { m_Triangles = value != null ? (int[])value.Clone() : new int[0]; }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])m_Uv.Clone(); }
			set { m_Uv = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
		}

		public Vector3[] normals
		{
			get { return (Vector3[])m_Normals.Clone(); }
			set { m_Normals = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		}

		public Color[] colors
		{
			get { return (Color[])m_Colors.Clone(); }
			set { m_Colors = value != null ? (Color[])value.Clone() : new Color[0]; }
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

		/// <summary>Per-vertex normals averaged from the faces around each vertex.</summary>
		public void RecalculateNormals()
		{
			Vector3[] normals = new Vector3[m_Vertices.Length];
			for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
			{
				int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
				Vector3 face = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
				normals[a] += face;
				normals[b] += face;
				normals[c] += face;
			}
			for (int i = 0; i < normals.Length; i++)
			{
				normals[i] = normals[i].normalized;
			}
			m_Normals = normals;
		}

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			m_Triangles = new int[0];
			m_Uv = new Vector2[0];
			m_Normals = new Vector3[0];
			m_Colors = new Color[0];
			m_Bounds = new Bounds(Vector3.zero, Vector3.zero);
		}
		#endregion

		#region Copying
		internal override Object CloneAsset()
		{
			Mesh copy = new Mesh();
			copy.name = name;
			copy.m_Vertices = (Vector3[])m_Vertices.Clone();
			copy.m_Triangles = (int[])m_Triangles.Clone();
			copy.m_Uv = (Vector2[])m_Uv.Clone();
			copy.m_Normals = (Vector3[])m_Normals.Clone();
			copy.m_Colors = (Color[])m_Colors.Clone();
			copy.m_Bounds = m_Bounds;
			return copy;
		}
		#endregion
	}
}
