// Stand-in for the engine's UnityEngine.MeshRenderer: draws the MeshFilter's mesh (state only).
namespace UnityEngine
{
	/// <summary>Renders the mesh of the MeshFilter beside it.</summary>
	public class MeshRenderer : Renderer
	{
		#region Bounds
		/// <summary>The mesh's own bounds; a point where there is no MeshFilter or mesh.</summary>
		protected override Bounds LocalBounds()
		{
			MeshFilter filter = GetComponent<MeshFilter>();
			if (filter != null && filter.sharedMesh != null)
			{
				return filter.sharedMesh.bounds;
			}
			return base.LocalBounds();
		}
		#endregion
	}
}
