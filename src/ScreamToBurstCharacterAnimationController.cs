/*
 * Plays the character's breath, scream and idle animations on a child Animation component.
 * PlayScreamSequence speeds up the breath clip, waits out its shortened length in a coroutine,
 * then calls the caller's callback and queues scream followed by idle. It must run once before
 * PlayTooFull or SetTakeBreathAnimationRatio, because only it looks up the Animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;

public class ScreamToBurstCharacterAnimationController : MonoBehaviour
{
	public delegate void OnTakeBreathDoneDelegate();
	
	private const string SCREAM_ANIMATION = "Scream";
	private const string TOO_FULL_ANIMATION = "Too Full";
	private const string TAKE_BREATH_ANIMATION = "Takes breath";
	private const string IDLE_ANIMATION = "IdleNormal";
	private const float IDLE_STRENGTH = 0.08f;
	private const float ALPHA = 0.01f;
	
	private const float TAKE_BREATH_MULTIPLIER = 5f;
	
	private Animation m_Animation; // Cache animation

	private OnTakeBreathDoneDelegate m_OnTakeBreathDone;
	private float m_TakeBreathAnimationTime;

	public void PlayScreamSequence(OnTakeBreathDoneDelegate onTakeBreathDone = null) 
	{
		if (m_Animation == null)
		{
			m_Animation = GetComponentInChildren<Animation>();
		}

		m_OnTakeBreathDone = onTakeBreathDone;
		
		m_Animation[TAKE_BREATH_ANIMATION].speed = TAKE_BREATH_MULTIPLIER;
		// The wait matches the sped-up clip: a 2-second clip at 5 times speed lasts 0.4 seconds.
		m_TakeBreathAnimationTime = m_Animation[TAKE_BREATH_ANIMATION].clip.length / TAKE_BREATH_MULTIPLIER;
		// The coroutine starts before the cross fade, and its wait runs on scaled game time.
		this.StartStoppableCoroutine(WaitForTakeBreathDone(), true);
		m_Animation.CrossFade(TAKE_BREATH_ANIMATION);
	}
	
	private IEnumerator WaitForTakeBreathDone()
	{
		yield return new WaitForSeconds(m_TakeBreathAnimationTime);
        OnTakeBreathDone();
	}
	
	public void PlayTooFull()
	{
        m_Animation.CrossFade(TOO_FULL_ANIMATION);
	}
	
	public void SetTakeBreathAnimationRatio(float ratio, OnTakeBreathDoneDelegate onTakeBreathDone = null)
	{
		// Zeroing the speed before playing holds the breath clip still.
		m_Animation[TAKE_BREATH_ANIMATION].speed = 0;
		m_Animation.Play(TAKE_BREATH_ANIMATION);
	}
	
	/// <summary>
	/// Calls the callback function
	/// </summary>
	private void OnTakeBreathDone()
	{
		if (m_OnTakeBreathDone != null)
		{
			m_OnTakeBreathDone();
		}
		
        // Queued cross fades wait for the current clip, so the scream follows the breath and idle
        // follows the scream.
        m_Animation.CrossFadeQueued(SCREAM_ANIMATION);
        m_Animation.CrossFadeQueued(IDLE_ANIMATION);
	}
}
