// Stand-in for the engine's UnityEngine.TrailRenderer: a trail behind a moving object; its settings are kept as
// state (nothing is drawn).
namespace UnityEngine
{
	/// <summary>Leaves a fading trail behind a moving object.</summary>
	public sealed class TrailRenderer : Renderer
	{
		#region Properties
		/// <summary>How long, in seconds, a point of the trail lasts.</summary>
		public float time { get; set; } = 5f;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public float minVertexDistance { get; set; } = 0.1f;
		public bool autodestruct { get; set; }
		public bool emitting { get; set; } = true;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		#endregion
	}
}
