// Stand-in for the engine's UnityEngine.AnimationState: the playback of one clip inside an Animation.
namespace UnityEngine
{
	/// <summary>Playback state of a clip in an Animation: time, speed, whether it plays.</summary>
	public sealed class AnimationState
	{
		#region Fields
		internal Animation m_Owner;
		internal AnimationClip m_Clip;
		internal string m_Name;
		internal bool m_Enabled;
		internal float m_Time;
		internal int m_StartFrame = -1;
		/// <summary>Seconds of fade-out left before the state stops (CrossFade); negative when not fading out.</summary>
		internal float m_FadeOutLeft = -1f;
		#endregion

		#region Constructors
		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			m_Owner = owner;
			m_Clip = clip;
			m_Name = name;
			wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
		}
		#endregion

		#region Properties
		public AnimationClip clip { get { return m_Clip; } }
		public string name { get { return m_Name; } set { m_Name = value; } }

		/// <summary>True while the state is playing.</summary>
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (value && !m_Enabled)
				{
					m_StartFrame = Time.frameCount;
				}
				m_Enabled = value;
			}
		}

		/// <summary>Length of the clip in seconds (0 when unknown).</summary>
		public float length { get { return m_Clip != null ? m_Clip.length : 0f; } }

		/// <summary>Playback speed; 1 is normal, 0 holds, negative plays backwards.</summary>
		public float speed { get; set; } = 1f;

		/// <summary>Current time in the clip, in seconds.</summary>
		public float time { get { return m_Time; } set { m_Time = value; } }

		public WrapMode wrapMode { get; set; }
		#endregion

		#region Operators
		/// <summary>True for a state that exists, as the engine's tracked references test.</summary>
		public static implicit operator bool(AnimationState state)
		{
			return state != null;
		}
		#endregion
	}
}
