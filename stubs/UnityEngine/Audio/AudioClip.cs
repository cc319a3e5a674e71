// Stand-in for the engine's UnityEngine.AudioClip: a named sound with a length; no samples are held.
namespace UnityEngine
{
	/// <summary>A sound asset.</summary>
	public sealed class AudioClip : Object
	{
		#region Constructors
		private AudioClip() { }
		#endregion

		#region Properties
		/// <summary>Length in seconds.</summary>
		public float length
		{
			get { return frequency > 0 ? (float)samples / frequency : 0f; }
		}

		public int samples { get; private set; }
		public int frequency { get; private set; }
		#endregion

		#region Creation
		/// <summary>A clip of the given number of sample frames at a frequency (Hz).</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.samples = lengthSamples;
			clip.frequency = frequency;
			return clip;
		}
		#endregion
	}
}
