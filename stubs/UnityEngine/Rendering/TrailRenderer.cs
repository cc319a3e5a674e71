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
		#endregion
	}
}
