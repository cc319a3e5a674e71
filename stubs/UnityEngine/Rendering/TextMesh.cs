// Stand-in for the engine's UnityEngine.TextMesh: 3D text settings, kept as state (nothing is drawn).
namespace UnityEngine
{
	/// <summary>Where a text is anchored to its transform.</summary>
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	/// <summary>How the lines of a text line up with each other.</summary>
	public enum TextAlignment { Left, Center, Right }

	/// <summary>Font style of a text.</summary>
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	/// <summary>Text shown in the world.</summary>
	public sealed class TextMesh : Component
	{
		#region Properties
		public string text { get; set; } = "Hello World";
		/// <summary>Font size in points; 0 means the font's default.</summary>
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public Color color { get; set; } = Color.white;
		public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;
		public TextAlignment alignment { get; set; } = TextAlignment.Left;
		public float characterSize { get; set; } = 1f;
		public float lineSpacing { get; set; } = 1f;
		public float offsetZ { get; set; }
		public float tabSize { get; set; } = 4f;
		public bool richText { get; set; } = true;
		#endregion
	}
}
