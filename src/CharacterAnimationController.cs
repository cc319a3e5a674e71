using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays a character's animation data on its Animation component: a single clip, or a list
/// played one after the other (a reaction followed by the idle that takes over). The owner
/// (Character) advances it every frame. When every finite clip of a list has played, the
/// completion callback gets the name of the last one; a looping clip then keeps playing.
/// </summary>
public class CharacterAnimationController
{
	#region Delegates
	public delegate void OnAnimationCompleted(string animationName);
	#endregion

	#region Fields
	private Animation m_CharacterAnimation;

	private List<CharacterAnimationData> m_Animations = new List<CharacterAnimationData>();
	private int m_CurrentIndex = -1;
	private float m_TimeLeft;
	private string m_LastFinishedAnimation;
	private OnAnimationCompleted m_OnCompleted;
	#endregion

	#region Properties
	/// <summary>
	/// The Animation of the loaded character model.
	/// </summary>
	public Animation CharacterAnimation
	{
		get { return m_CharacterAnimation; }
		set { m_CharacterAnimation = value; }
	}

	/// <summary>
	/// The data of the clip playing now, or null.
	/// </summary>
	public CharacterAnimationData CurrentAnimation
	{
		get { return m_CurrentIndex >= 0 && m_CurrentIndex < m_Animations.Count ? m_Animations[m_CurrentIndex] : null; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Plays one clip, replacing whatever was playing or queued.
	/// </summary>
	public void PlayAnimation(CharacterAnimationData animation)
	{
		List<CharacterAnimationData> animations = new List<CharacterAnimationData>();
		animations.Add(animation);
		PlayAnimation(animations, null);
	}

	/// <summary>
	/// Plays the clips in order, replacing whatever was playing or queued (its callback is
	/// dropped). Missing entries are skipped.
	/// </summary>
	public void PlayAnimation(List<CharacterAnimationData> animations, OnAnimationCompleted onCompleted)
	{
		m_Animations.Clear();
		foreach (CharacterAnimationData animation in animations)
		{
			if (animation != null)
			{
				m_Animations.Add(animation);
			}
		}

		m_OnCompleted = onCompleted;
		m_LastFinishedAnimation = null;
		m_CurrentIndex = -1;
		PlayNext();
	}

	/// <summary>
	/// Advances the playing clip; called by the owner each frame. The completion callback runs
	/// here, on the frame after the finite part of the list has played, never inside the call
	/// that started the list.
	/// </summary>
	public void Update(float deltaTime)
	{
		CharacterAnimationData current = CurrentAnimation;
		if (current != null && !current.IsLooping)
		{
			m_TimeLeft -= deltaTime;
			if (m_TimeLeft <= 0f)
			{
				m_LastFinishedAnimation = current.AnimationName;
				PlayNext();
			}
			return;
		}

		// The list has ended or reached a looping clip.
		if (m_OnCompleted != null)
		{
			OnAnimationCompleted onCompleted = m_OnCompleted;
			m_OnCompleted = null;
			onCompleted(m_LastFinishedAnimation);
		}
	}
	#endregion

	#region Private Methods
	private void PlayNext()
	{
		m_CurrentIndex++;

		CharacterAnimationData next = CurrentAnimation;
		if (next == null)
		{
			m_CurrentIndex = m_Animations.Count;
			return;
		}

		m_TimeLeft = StartClip(next);
	}

	/// <summary>
	/// Starts the clip and returns how long it lasts; a clip the model lacks lasts no time.
	/// </summary>
	private float StartClip(CharacterAnimationData data)
	{
		if (m_CharacterAnimation == null || m_CharacterAnimation.GetClip(data.AnimationName) == null)
		{
			Debug.LogWarning("The character has no animation clip named " + data.AnimationName);
			return 0f;
		}

		AnimationState state = m_CharacterAnimation[data.AnimationName];
		state.wrapMode = data.IsLooping ? WrapMode.Loop : WrapMode.Once;

		if (data.CrossFadeTime > 0f)
		{
			m_CharacterAnimation.CrossFade(data.AnimationName, data.CrossFadeTime);
		}
		else
		{
			m_CharacterAnimation.Play(data.AnimationName);
		}

		float speed = Mathf.Abs(state.speed);
		return speed > 0f ? state.length / speed : state.length;
	}
	#endregion
}
