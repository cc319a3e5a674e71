/*
 * Animates a bubble riding on a line through show, idle and pop phases, each driven by a Timer
 * that ticks only while the game is unpaused. Show and Pop each cancel the other's pending timers,
 * so the most recent call decides the outcome. After the show animation's length the idle loop
 * starts and the shown delegate fires. After the pop animation's length the popped delegate fires.
 */
using UnityEngine;

public class LineBubble : MonoBehaviour {

	public delegate void OnLineBubblePopped();

	public delegate void OnLineBubbleShown();

	//
	// Display Settings
	//
	
	private const string BUBBLE_POP_ANIMATION_NAME = "LineBubblePop";
	private const string BUBBLE_IDLE_ANIMATION_NAME = "LineBubbleIdle";
	private const string SHOW_BUBBLE_ANIMATION_NAME = "LineBubbleShow";
	
	//--------------//
	// Public Fields /
	//--------------//
	
	public OnLineBubblePopped OnLineBubblePoppedDelegate { set {m_OnLineBubblePopped = value; } }
	/// <summary>
	/// These are set-only properties, so assigning one replaces any earlier callback rather than
	/// adding to it.
	/// </summary>
	public OnLineBubbleShown OnLineBubbleShownDelegate { set {m_OnLineBubbleShown = value; } }
	
	//---------------//
	// Private Fields /
	//---------------//
	
	private OnLineBubblePopped m_OnLineBubblePopped;
	private OnLineBubbleShown m_OnLineBubbleShown;
	private float m_ShowDelayTime;

	[SerializeField]
	[Header("Animation")]
	private Animation m_Animation;
	
	[SerializeField]
	[Header("SFX")]
	private AudioClip m_SFX;		// This is the SFX that plays when the line stretches with the bubble inside
	
	private Timer m_DelayToPopTimer = new Timer(0.0f);
	private Timer m_PopAnimationTimer = new Timer(0.0f);
	private Timer m_DelayShowTimer = new Timer(0.0f);
	private Timer m_ShowAnimationTimer = new Timer(0.0f);

	/// <summary>
	/// Timers advance only here, so while the game is paused every pending delay and animation wait
	/// is frozen.
	/// </summary>
	public void Update() {
		if(!PauseManager.Instance.IsPaused) {
			if(m_DelayToPopTimer != null) {
				m_DelayToPopTimer.Update();
			}
			
			if(m_PopAnimationTimer != null) {
				m_PopAnimationTimer.Update();
			}
			
			if(m_DelayShowTimer != null) {
				m_DelayShowTimer.Update();
			}
			
			if(m_ShowAnimationTimer != null) {
				m_ShowAnimationTimer.Update();
			}
		}
	}

	public void Initialize() {
		transform.localScale = Vector3.zero;
	}

	public void Show(float delay) {
		m_DelayToPopTimer.m_OnDone = null;
		m_DelayToPopTimer.Stop();
		m_PopAnimationTimer.m_OnDone = null;
		m_PopAnimationTimer.Stop();

		// A zero or negative delay shows the bubble at once; otherwise ShowBubble runs when the
		// delay timer finishes.
		if(delay > 0) {
			m_DelayShowTimer.m_OnDone = ShowBubble;
			m_DelayShowTimer.Start(delay);
		}
		else {
			ShowBubble();
		}
	}
	
	public void Pop(float delay) {		
		m_DelayShowTimer.m_OnDone = null;
		m_DelayShowTimer.Stop();
		m_ShowAnimationTimer.m_OnDone = null;
		m_ShowAnimationTimer.Stop();

		if(delay <= 0) {
			Pop();
		} else {
			m_DelayToPopTimer.m_OnDone = OnDelayToPopTimerDone;
			m_DelayToPopTimer.Start(delay);
		}
	}

	//-----------------//
	// Private Methods /
	//-----------------//

	private void ShowBubble() {
		m_Animation.Play(SHOW_BUBBLE_ANIMATION_NAME);
		gameObject.SetActive(true);
		AudioManager.Instance.PlaySFX(m_SFX);
		
		m_ShowAnimationTimer.m_OnDone = OnShowAnimationTimerDone;
		// The wait equals the clip's length, so the idle loop and the shown callback follow right
		// after the show animation ends.
		m_ShowAnimationTimer.Start(m_Animation[SHOW_BUBBLE_ANIMATION_NAME].length);
	}
	
	private void OnShowAnimationTimerDone() {
		m_Animation.Play(BUBBLE_IDLE_ANIMATION_NAME);
		// Starting the idle clip at a random time within its length keeps several bubbles from
		// idling in step.
		m_Animation[BUBBLE_IDLE_ANIMATION_NAME].time = Random.Range(0, m_Animation[BUBBLE_IDLE_ANIMATION_NAME].length);

		if(m_OnLineBubbleShown != null) {
			m_OnLineBubbleShown();
		}
	}
	
	private void Pop() {
		m_Animation.Play(BUBBLE_POP_ANIMATION_NAME);
		AudioManager.Instance.PlaySFX(m_SFX);
		
		m_PopAnimationTimer.m_OnDone = OnPopAnimationTimerDone;
		m_PopAnimationTimer.Start(m_Animation[BUBBLE_POP_ANIMATION_NAME].length);
	}
	
	private void OnPopAnimationTimerDone() {
		if(m_OnLineBubblePopped != null) {
			m_OnLineBubblePopped();
		}
	}
	
	private void OnDelayToPopTimerDone() {
		Pop();
	}
}
