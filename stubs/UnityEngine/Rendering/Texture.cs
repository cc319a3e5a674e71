// Stand-in for the engine's UnityEngine.Texture: the base of images; nothing is uploaded or drawn.
namespace UnityEngine
{
	/// <summary>Base class of the image assets.</summary>
	public class Texture : Object
	{
		#region Fields
		protected int m_Width;
		protected int m_Height;
		#endregion

		#region Properties
		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
		#endregion
	}
}
