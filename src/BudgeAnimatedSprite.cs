using UnityEngine;

/// <summary>
/// A sprite that plays a clip of its animation data: each frame switches the sprite shown, and
/// a frame that triggers an event calls m_AnimationEventDelegate. A clip played once stops on
/// its last frame.
/// </summary>
public class BudgeAnimatedSprite : BudgeSprite
{
	#region Delegates
	public delegate void AnimationEventDelegate(BudgeAnimatedSprite sprite, BudgeSpriteAnimationClip clip, BudgeSpriteAnimationFrame frame, int frameNum);
	#endregion

	#region Fields
	/// <summary>
	/// Called on each frame that triggers an event.
	/// </summary>
	public AnimationEventDelegate m_AnimationEventDelegate;

	[SerializeField]
	protected BudgeSpriteAnimationData m_AnimationData;

	[SerializeField]
	protected bool m_PlayAutomatically;

	[SerializeField]
	protected int m_DefaultClipIndex;

	private BudgeSpriteAnimationClip m_CurrentClip;
	private int m_CurrentClipIndex = -1;
	/// <summary>
	/// Frames shown since the clip started (the first is 0); a looping clip keeps counting.
	/// </summary>
	private int m_FramesShown;
	private float m_Time;
	private bool m_IsPlaying;
	#endregion

	#region Properties
	/// <summary>
	/// The clips this sprite plays. Setting new data restarts the clip that was playing.
	/// </summary>
	public BudgeSpriteAnimationData AnimationData
	{
		get { return m_AnimationData; }
		set
		{
			m_AnimationData = value;
			if (m_IsPlaying)
			{
				Play(m_CurrentClipIndex, true);
			}
		}
	}
	#endregion

	#region Unity Methods
	private void Start()
	{
		if (m_PlayAutomatically && !m_IsPlaying)
		{
			Play(m_DefaultClipIndex);
		}
	}

	private void Update()
	{
		if (!m_IsPlaying)
		{
			return;
		}

		m_Time += Time.deltaTime;
		int target = Mathf.FloorToInt(m_Time * m_CurrentClip.FramesPerSecond);
		int frameCount = m_CurrentClip.Frames.Count;

		while (m_IsPlaying && m_FramesShown < target)
		{
			m_FramesShown++;
			if (m_FramesShown >= frameCount && !m_CurrentClip.Loop)
			{
				m_IsPlaying = false;
				break;
			}

			ShowFrame(m_FramesShown % frameCount);
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Plays the clip of that index from its first frame. With restart false, the clip goes on
	/// if it is already playing.
	/// </summary>
	public void Play(int clipIndex = 0, bool restart = true)
	{
		if (!restart && m_IsPlaying && clipIndex == m_CurrentClipIndex)
		{
			return;
		}

		if (m_AnimationData == null || clipIndex < 0 || clipIndex >= m_AnimationData.Clips.Count || m_AnimationData.Clips[clipIndex].Frames.Count == 0)
		{
			Debug.LogWarning(name + ": no animation clip " + clipIndex + " to play");
			m_IsPlaying = false;
			return;
		}

		m_CurrentClipIndex = clipIndex;
		m_CurrentClip = m_AnimationData.Clips[clipIndex];
		m_Time = 0f;
		m_FramesShown = 0;
		m_IsPlaying = true;
		ShowFrame(0);
	}
	#endregion

	#region Private Methods
	private void ShowFrame(int frameNum)
	{
		BudgeSpriteAnimationFrame frame = m_CurrentClip.Frames[frameNum];
		if (!string.IsNullOrEmpty(frame.SpriteName))
		{
			SwitchSprite(frame.SpriteName);
		}

		if (frame.TriggerEvent && m_AnimationEventDelegate != null)
		{
			m_AnimationEventDelegate(this, m_CurrentClip, frame, frameNum);
		}
	}
	#endregion
}
