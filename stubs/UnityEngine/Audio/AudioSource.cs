// Stand-in for the engine's UnityEngine.AudioSource: plays clips in name only. Nothing is heard; a clip "plays" from
// Play until its length has passed in (unscaled) time, or for ever when looping.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Plays sound clips at a GameObject.</summary>
	public sealed class AudioSource : Behaviour
	{
		#region Fields
		private AudioClip m_Clip;
		private bool m_Playing;
		private bool m_Paused;
		/// <summary>Unscaled time at which the clip's position was 0 (while playing).</summary>
		private float m_StartTime;
		/// <summary>Position in the clip, in seconds, kept while paused or stopped.</summary>
		private float m_PausedPosition;
		private List<float> m_OneShotEndTimes = new List<float>();
		#endregion

		#region Properties
		public AudioClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public bool loop { get; set; }
		public bool mute { get; set; }
		public float volume { get; set; } = 1f;

		/// <summary>
		/// True from Play until the clip's length has passed (for ever when looping), or while a one-shot lasts. A source
		/// whose object was deactivated or which was disabled has stopped, as the engine stops it.
		/// </summary>
		public bool isPlaying
		{
			get
			{
				if (!isActiveAndEnabled)
				{
					Stop();
					return false;
				}
				return ClipPlaying() || OneShotPlaying();
			}
		}

		/// <summary>Playback position in seconds.</summary>
		public float time
		{
			get
			{
				if (!m_Playing || m_Paused || m_Clip == null)
				{
					return m_PausedPosition;
				}
				float position = Time.unscaledTime - m_StartTime;
				if (loop && m_Clip.length > 0f)
				{
					position %= m_Clip.length;
				}
				return System.Math.Min(position, m_Clip.length);
			}
			set
			{
				m_PausedPosition = value;
				m_StartTime = Time.unscaledTime - value;
			}
		}
		#endregion

		#region Playback
		/// <summary>Plays the clip from its start (from where it was paused after Pause). A null clip does not play.</summary>
		public void Play()
		{
			if (m_Clip == null)
			{
				return;
			}
			if (!isActiveAndEnabled)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			float position = m_Paused ? m_PausedPosition : 0f;
			m_Playing = true;
			m_Paused = false;
			time = position;
		}

		/// <summary>Plays the clip after a delay in seconds.</summary>
		public void PlayDelayed(float delay)
		{
			Play();
			m_StartTime += delay;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
			m_PausedPosition = 0f;
			m_OneShotEndTimes.Clear();
		}

		/// <summary>Holds the clip where it is; Play or UnPause goes on from there.</summary>
		public void Pause()
		{
			if (ClipPlaying())
			{
				m_PausedPosition = time;
				m_Paused = true;
			}
		}

		public void UnPause()
		{
			if (m_Paused)
			{
				m_Paused = false;
				time = m_PausedPosition;
			}
		}

		/// <summary>Plays a clip once over whatever plays, without changing clip.</summary>
		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null)
			{
				return;
			}
			if (!isActiveAndEnabled)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			m_OneShotEndTimes.Add(Time.unscaledTime + clip.length);
		}
		#endregion

		#region Helpers
		private bool ClipPlaying()
		{
			if (!m_Playing || m_Clip == null)
			{
				return false;
			}
			if (m_Paused)
			{
				return false;
			}
			if (loop)
			{
				return true;
			}
			bool playing = Time.unscaledTime - m_StartTime < m_Clip.length;
			if (!playing)
			{
				m_Playing = false;
				m_PausedPosition = 0f;
			}
			return playing;
		}

		private bool OneShotPlaying()
		{
			m_OneShotEndTimes.RemoveAll(end => end <= Time.unscaledTime);
			return m_OneShotEndTimes.Count > 0;
		}
		#endregion
	}
}
