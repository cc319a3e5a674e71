// Stand-in for the engine's UnityEngine.AnimationEvent: a function called on the GameObject when a clip passes a time.
namespace UnityEngine
{
	/// <summary>A named function call at a point of a clip, with an optional parameter.</summary>
	public sealed class AnimationEvent
	{
		#region Properties
		public string functionName { get; set; } = string.Empty;
		/// <summary>Time in the clip, in seconds.</summary>
		public float time { get; set; }
		public string stringParameter { get; set; } = string.Empty;
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public Object objectReferenceParameter { get; set; }
		public SendMessageOptions messageOptions { get; set; } = SendMessageOptions.RequireReceiver;

		/// <summary>The state that raised the event while it is being raised.</summary>
		public AnimationState animationState { get; internal set; }
		#endregion
	}
}
