// Stand-in for the engine's UnityEngine.TextMesh: 3D text settings, kept as state (nothing is drawn).
namespace UnityEngine
{
	/// <summary>Text shown in the world.</summary>
	public sealed class TextMesh : Component
	{
		#region Properties
		public string text { get; set; } = "Hello World";
		/// <summary>Font size in points; 0 means the font's default.</summary>
		public int fontSize { get; set; }
		public Color color { get; set; } = Color.white;
		#endregion
	}
}
