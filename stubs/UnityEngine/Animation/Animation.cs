// Stand-in for the engine's UnityEngine.Animation (legacy animation): clips played, cross-faded and queued by name.
// Nothing is sampled; a playing state's time runs with Time each frame, it stops at the end of its clip (a clip of
// unknown length, 0, is done the frame after it starts) and its clip's events are sent to the GameObject.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Plays named animation clips on a GameObject.</summary>
	public sealed class Animation : Behaviour
	{
		#region Constants
		private const float DEFAULT_FADE_LENGTH = 0.3f;
		#endregion

		#region Fields
		private AnimationClip m_Clip;
		private List<AnimationState> m_States = new List<AnimationState>();
		private List<string> m_Queue = new List<string>();
		#endregion

		#region Properties
		/// <summary>The default clip, played by Play().</summary>
		public AnimationClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		/// <summary>True while any animation plays or waits in the queue.</summary>
		public bool isPlaying
		{
			get
			{
				OwnStates();
				foreach (AnimationState state in m_States)
				{
					if (state.m_Enabled)
					{
						return true;
					}
				}
				return m_Queue.Count > 0;
			}
		}

		/// <summary>The state of the clip of that name; null when there is none.</summary>
		public AnimationState this[string name]
		{
			get { return FindState(name); }
		}
		#endregion

		#region Clips
		public void AddClip(AnimationClip clip, string newName)
		{
			OwnStates();
			if (clip == null)
			{
				return;
			}
			AnimationState existing = FindState(newName);
			if (existing != null)
			{
				m_States.Remove(existing);
			}
			m_States.Add(new AnimationState(this, clip, newName));
		}

		/// <summary>The clip added under that name; null when there is none.</summary>
		public AnimationClip GetClip(string name)
		{
			AnimationState state = FindState(name);
			return state != null ? state.m_Clip : null;
		}
		#endregion

		#region Playback
		/// <summary>Plays the default clip.</summary>
		public bool Play()
		{
			if (m_Clip == null)
			{
				return false;
			}
			AnimationState state = FindStateOfClip(m_Clip);
			if (state == null)
			{
				AddClip(m_Clip, m_Clip.name);
				state = FindState(m_Clip.name);
			}
			return Play(state.m_Name);
		}

		/// <summary>
		/// Plays the named animation at once and stops the others. An animation already playing goes on from where
		/// it is. False when there is no animation of that name.
		/// </summary>
		public bool Play(string animation)
		{
			AnimationState state = FindState(animation);
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState other in m_States)
			{
				if (other != state)
				{
					StopState(other);
				}
			}
			m_Queue.Clear();
			StartState(state);
			state.m_FadeOutLeft = -1f;
			return true;
		}

		/// <summary>Fades the named animation in over 0.3 seconds while the others fade out.</summary>
		public void CrossFade(string animation)
		{
			CrossFade(animation, DEFAULT_FADE_LENGTH);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			AnimationState state = FindState(animation);
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return;
			}
			foreach (AnimationState other in m_States)
			{
				if (other != state && other.m_Enabled)
				{
					if (fadeLength <= 0f)
					{
						StopState(other);
					}
					else if (other.m_FadeOutLeft < 0f)
					{
						other.m_FadeOutLeft = fadeLength;
					}
				}
			}
			m_Queue.Clear();
			StartState(state);
			state.m_FadeOutLeft = -1f;
		}

		/// <summary>Cross-fades to the named animation once the others have finished (at once when nothing plays).</summary>
		public AnimationState CrossFadeQueued(string animation)
		{
			return CrossFadeQueued(animation, DEFAULT_FADE_LENGTH);
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength)
		{
			AnimationState state = FindState(animation);
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be queued because it couldn't be found!");
				return null;
			}
			if (!isPlaying)
			{
				CrossFade(animation, fadeLength);
			}
			else
			{
				m_Queue.Add(animation);
			}
			return state;
		}

		/// <summary>Plays the named animation once the others have finished (at once when nothing plays).</summary>
		public AnimationState PlayQueued(string animation)
		{
			return CrossFadeQueued(animation, 0f);
		}

		/// <summary>Stops every animation and rewinds it; the queue is emptied.</summary>
		public void Stop()
		{
			OwnStates();
			foreach (AnimationState state in m_States)
			{
				StopState(state);
			}
			m_Queue.Clear();
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = FindState(name);
			return state != null && state.m_Enabled;
		}
		#endregion

		#region Frame
		/// <summary>
		/// Runs the playing states on by one frame: time moves by Time.deltaTime * speed (not in the frame a state
		/// started), events passed are sent, states that reach their end stop, fades end, and a queued animation
		/// starts once nothing else plays. Called by the engine loop after Update.
		/// </summary>
		internal void Advance(float deltaTime)
		{
			OwnStates();
			foreach (AnimationState state in m_States.ToArray())
			{
				if (!state.m_Enabled || state.m_StartFrame == Time.frameCount)
				{
					continue;
				}
				float from = state.m_Time;
				float to = from + deltaTime * state.speed;
				float length = state.length;
				WrapMode mode = EffectiveWrapMode(state);
				SendEvents(state, from, to);
				if (mode == WrapMode.Loop)
				{
					state.m_Time = to;
				}
				else if ((state.speed >= 0f && to >= length) || (state.speed < 0f && to <= 0f))
				{
					StopState(state);
				}
				else
				{
					state.m_Time = to;
				}
				if (state.m_Enabled && state.m_FadeOutLeft >= 0f)
				{
					state.m_FadeOutLeft -= deltaTime;
					if (state.m_FadeOutLeft <= 0f)
					{
						StopState(state);
					}
				}
			}
			if (m_Queue.Count > 0 && !AnyStatePlaying())
			{
				string next = m_Queue[0];
				m_Queue.RemoveAt(0);
				List<string> rest = new List<string>(m_Queue);
				CrossFade(next, 0f);
				m_Queue.AddRange(rest);
			}
		}
		#endregion

		#region Helpers
		private AnimationState FindState(string name)
		{
			OwnStates();
			foreach (AnimationState state in m_States)
			{
				if (state.m_Name == name)
				{
					return state;
				}
			}
			return null;
		}

		private AnimationState FindStateOfClip(AnimationClip clip)
		{
			OwnStates();
			foreach (AnimationState state in m_States)
			{
				if (state.m_Clip == clip)
				{
					return state;
				}
			}
			return null;
		}

		private bool AnyStatePlaying()
		{
			foreach (AnimationState state in m_States)
			{
				if (state.m_Enabled)
				{
					return true;
				}
			}
			return false;
		}

		private void StartState(AnimationState state)
		{
			if (!state.m_Enabled)
			{
				state.m_Time = state.speed < 0f ? state.length : 0f;
				state.enabled = true;
			}
		}

		private static void StopState(AnimationState state)
		{
			state.m_Enabled = false;
			state.m_Time = 0f;
			state.m_FadeOutLeft = -1f;
		}

		private WrapMode EffectiveWrapMode(AnimationState state)
		{
			return state.wrapMode == WrapMode.Default ? WrapMode.Once : state.wrapMode;
		}

		/// <summary>Sends the events whose time lies in (from, to], or [from, to) backwards; a loop's events each lap.</summary>
		private void SendEvents(AnimationState state, float from, float to)
		{
			if (state.m_Clip == null || state.m_Clip.EventList.Count == 0)
			{
				return;
			}
			float length = state.length;
			bool first = from == (state.speed < 0f ? length : 0f);
			foreach (AnimationEvent evt in state.m_Clip.EventList.ToArray())
			{
				int laps = 0;
				if (EffectiveWrapMode(state) == WrapMode.Loop && length > 0f)
				{
					for (float t = evt.time; t <= to && laps < 1000; t += length)
					{
						if (t > from || (first && t == from))
						{
							SendEvent(evt);
						}
						laps++;
					}
					continue;
				}
				bool passed = state.speed >= 0f
					? (evt.time > from || (first && evt.time == from)) && evt.time <= to
					: (evt.time < from || (first && evt.time == from)) && evt.time >= to;
				if (passed)
				{
					SendEvent(evt);
				}
			}
		}

		private void SendEvent(AnimationEvent evt)
		{
			if (gameObject == null || string.IsNullOrEmpty(evt.functionName))
			{
				return;
			}
			gameObject.SendMessage(evt.functionName, SendMessageOptions.RequireReceiver);
		}

		/// <summary>
		/// After Instantiate the copy holds the original's state objects; it takes copies of its own before any use,
		/// so the two animations play apart.
		/// </summary>
		private void OwnStates()
		{
			for (int i = 0; i < m_States.Count; i++)
			{
				AnimationState state = m_States[i];
				if (!ReferenceEquals(state.m_Owner, this))
				{
					AnimationState copy = new AnimationState(this, state.m_Clip, state.m_Name);
					copy.m_Enabled = state.m_Enabled;
					copy.m_Time = state.m_Time;
					copy.m_StartFrame = state.m_StartFrame;
					copy.speed = state.speed;
					copy.wrapMode = state.wrapMode;
					m_States[i] = copy;
				}
			}
		}
		#endregion
	}
}
