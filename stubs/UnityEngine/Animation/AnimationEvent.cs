// Stand-in for the engine's UnityEngine.AnimationEvent: a function called on the GameObject when a clip passes a time.
namespace UnityEngine
{
	/// <summary>A named function call at a point of a clip.</summary>
	public sealed class AnimationEvent
	{
		#region Properties
		public string functionName { get; set; } = string.Empty;
		/// <summary>Time in the clip, in seconds.</summary>
		public float time { get; set; }
		#endregion
	}
}
