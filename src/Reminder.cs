/*
 * Runs one mentor reminder through a show, hold and hide cycle. Show records the request, picks
 * the hint or request sprite and the mentor, and opens the panel a frame later. Once the panel has
 * opened, the line bubble appears and a 3-second timer runs. When that timer ends, the bubbles
 * pop, the code waits out any mentor-hint voice line, fires the going-out delegate once and hides
 * the panel. A Show or Hide call that cannot act yet leaves a pending flag, and Update retries it
 * each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;

public class Reminder : MonoBehaviour {
	public delegate void OnReminderGoingOut();

	private const string HAIR_ICON_NAME = "WishBubbleContainerHair";
	private const string TOP_ICON_NAME = "WishBubbleContainerShirt";
	private const string BOTTOM_ICON_NAME = "WishBubbleContainerPants";
	private const string SHOE_ICON_NAME = "WishBubbleContainerShoes";
	private const string ACCESSORY_ICON_NAME = "WishBubbleContainerBag";
	private const string CHECKMARK_IDDLE = "cloudidle";
	private const string CHECKMARK_IN = "checkmark_in";
	private const string CHECKMARK_OUT = "checkmark_out";
	
	private const float REMINDER_TIME = 3.0f;
	private const float BUBBLE_POP_TIME_BUFFER = 0.5f;

	private static readonly Dictionary<GameEnums.eMentor, Vector3> REQUEST_BUBBLE_OFFSETS = new Dictionary<GameEnums.eMentor, Vector3>() {
		{ GameEnums.eMentor.CLEO_DE_NILE, new Vector3(20.0f, 110.0f, -2.0f) },
		{ GameEnums.eMentor.HEADMISTRESS_BLOODGOOD, new Vector3(0.0f, 100.0f, -2.0f) },
		{ GameEnums.eMentor.MOANATELLA_GHOSTIER, new Vector3(40.0f, 150.0f, -2.0f) }
	};

	private OnReminderGoingOut m_OnReminderGoingOut;
	private GameEnums.eMentor m_Mentor;
	private bool m_WillBeShown;
	private bool m_ShowCheckmark;
	/// <summary>
	/// This field is static, so every Reminder shares one last voice-line index, passed by ref to
	/// the VO controller for both voice lists.
	/// </summary>
	private static int m_LastUsedVOIndex = -1;

	[SerializeField]
	[Header("Assets")]
	private RequestBubble m_RequestBubble;
	
	[SerializeField]
	private MentorContainer m_MentorContainer;

	[SerializeField]
	private BudgeSprite m_RequestSprite;
	
	[SerializeField]
	private BudgeSprite m_HintSprite;	
	
	[SerializeField]
	private Animation m_Checkmark;
	
	[SerializeField]
	[Header("Panel")]
	private UIPanel m_UIPanel;

	[SerializeField]
	[Header("SFX")]
	private AudioClip m_BubblePops;
	
	[SerializeField]
	private AudioClip m_CheckmarkPops;

	private bool m_IsMentorInitialized = false;
	private Timer m_ReminderTimer = new Timer(0);
	private Timer m_BubblePopTimer = new Timer(0);
	private bool m_NeedsToBeShown = false;
	private bool m_NeedsToBeHid = false;
	private bool m_IsGettingHid = false;
	private bool m_IsDoneShowing = false;
	private GameFlowReminder m_Reminder;
	private int m_SpriteIndex = 0;

	public GameEnums.eMentor Mentor {
		get {
			return m_Mentor;
		}
	}

	public bool WillBeShown {
		get {
			return m_WillBeShown;
		}

		set {
			m_WillBeShown = value;
		}
	}

	public OnReminderGoingOut OnReminderGoingOutDelegate {
		get {
			return m_OnReminderGoingOut;
		}

		set {
			m_OnReminderGoingOut = value;
		}
	}

	public bool IsHidden {
		get {
			return m_UIPanel.IsHidden;
		}
	}
	
	public void Update() {
		if (!PauseManager.Instance.IsPaused) {
			if(m_ReminderTimer != null) {
				m_ReminderTimer.Update();
			}
			
			if(m_BubblePopTimer != null) {
				m_BubblePopTimer.Update();
			}
		}
		
		// These retries run even while the game is paused: a pending Show waits for the panel to
		// be hidden, and a pending Hide waits for it to be visible.
		if(m_UIPanel.IsHidden && m_NeedsToBeShown) {
			Show(m_Reminder, m_SpriteIndex, m_ShowCheckmark);
		}
		else if(!m_UIPanel.IsHidden && m_NeedsToBeHid) {
			Hide();
		}
	}
	
	//----------------//
	// Public Methods /
	//----------------//

	public void Show(GameFlowReminder reminder, int index, bool showCheckmark = false) {
		m_NeedsToBeShown = true;
		m_Reminder = reminder;
		m_SpriteIndex = index;
		m_NeedsToBeHid = false;

		// If the checkmark choice is unchanged and the panel is visible or still closing, Show
		// stops here but leaves m_NeedsToBeShown set, so Update calls it again once the panel is
		// hidden. A different checkmark choice always proceeds.
		if(m_ShowCheckmark == showCheckmark && (!m_UIPanel.IsHidden || m_IsGettingHid)) {
			return;
		}
		m_ShowCheckmark = showCheckmark;

		m_IsGettingHid = false;
		m_NeedsToBeShown = false;
		m_IsDoneShowing = false;

		if(!showCheckmark) {
			VOController.Instance.PlayRandomVONotSameTwiceInARow(VOConstants.DRESS_UP_MENTOR_HINT_ALL, ref m_LastUsedVOIndex, startMuted:true);
		} else {
			VOController.Instance.PlayRandomVONotSameTwiceInARow(VOConstants.PAYOFF_WINNING_END_SPECTRA_REACTION_ALL, ref m_LastUsedVOIndex, startMuted:true);
		}

		m_WillBeShown = reminder.WillBeShown;
		m_Mentor = reminder.Mentor;

		InitializeMentorContainer();
		SetRequestSprite(index);

		if(REQUEST_BUBBLE_OFFSETS.ContainsKey(m_Mentor)) {
			m_RequestBubble.transform.localPosition = REQUEST_BUBBLE_OFFSETS[m_Mentor];
		}

		m_UIPanel.PanelAnimationComplete = OnPanelAnimationComplete;
		// ShowPanel waits one frame before opening the panel. OnPanelAnimationComplete, set just
		// above, carries the sequence on once the panel has opened.
		this.StartStoppableCoroutine(ShowPanel(), true);
	}
	
	public void Hide() {
		m_NeedsToBeHid = true;
		m_NeedsToBeShown = false;

		// Hide acts only after OnReminderTimerDone has run since the last Show and no hide is
		// under way. Otherwise the request stays pending and Update keeps retrying while the panel
		// is visible.
		if(m_IsDoneShowing && !m_IsGettingHid) {
			m_IsGettingHid = true;
			OnReminderTimerDone();
			m_ReminderTimer.m_OnDone = null;
			m_ReminderTimer.Stop();			
			m_NeedsToBeHid = false;
			m_ShowCheckmark = false;
		}
	}
	
	//-----------------//
	// Private Methods /
	//-----------------//

	private void InitializeMentorContainer() {
		// Only the first call initializes the container; later calls return even if m_Mentor has
		// changed.
		if(m_IsMentorInitialized) {
			return;
		}
		
		m_MentorContainer.Initialize(m_Mentor);
		m_IsMentorInitialized = true;
	}

	private void OnReminderTimerDone() {
		m_IsDoneShowing = true;
		if(m_ShowCheckmark) {
			m_Checkmark.Play(CHECKMARK_OUT);
			m_ShowCheckmark = false;
		}		
		
		m_RequestBubble.PopLineBubbles();
	}
	
	private void OnBubblePopped() {	
		this.StartStoppableCoroutine(WaitForVOBeforeHidingReminder(), true);
	}
	
	private IEnumerator WaitForVOBeforeHidingReminder() {
		List<string> mentorHints = new List<string>(VOConstants.DRESS_UP_MENTOR_HINT_ALL);
		// Holds the panel open while a mentor-hint line is still playing; any other voice line
		// does not delay hiding.
		while(VOController.Instance.IsVOPlaying && mentorHints.Contains(VOController.Instance.CurrentVOPath)) {
			yield return null;
		}

		if(m_OnReminderGoingOut != null) {
			m_OnReminderGoingOut();
			// The delegate is cleared after one call, so delegates added through
			// ReminderController fire once per hide.
			m_OnReminderGoingOut = null;
		}
		m_UIPanel.Hide();
	}
	
	private void OnPanelAnimationComplete(bool isHidden) {
		if(!isHidden) {
			// Stopping the pop timer first keeps a pop left over from an earlier cycle from hiding
			// the newly opened panel.
			m_BubblePopTimer.m_OnDone = null;
			m_BubblePopTimer.Stop();
			m_RequestBubble.ShowBubbleLine();
			m_ReminderTimer.m_OnDone = OnReminderTimerDone;
			m_ReminderTimer.Start(REMINDER_TIME);
		}
		else {
			m_IsGettingHid = false;
		}
	}

	private void SetRequestSprite(int indexOfRequestItem) {
		m_RequestBubble.Initialize(indexOfRequestItem, 0, 0, OnBubbleLineShownCallback, null, OnBubbleLinePoppedCallback);

		// When the reminder will be shown, the request sprite is used. Otherwise a category hint
		// icon, found from the request text, replaces it.
		if(m_WillBeShown) {
			m_RequestSprite.gameObject.SetActive(true);
			m_HintSprite.gameObject.SetActive(false);
		}
		else {
			m_HintSprite.SwitchSprite(FindHintSpriteName(indexOfRequestItem));
			m_RequestSprite.gameObject.SetActive(false);
			m_HintSprite.gameObject.SetActive(true);
		}
	}
	
	private string FindHintSpriteName(int indexOfRequest) {
		// Lower-cases the requested item and returns the first matching icon, tested in the order
		// hair, shirt, skirt, shoe, acc. For example, "Top_Shirt_02" gives TOP_ICON_NAME, and text
		// that matches none gives an empty name.
		string requestedItem = StepManager.Instance.GameFlow.CurrentRequest.RequestItems[indexOfRequest].RequestValue.ToLower();

		string iconSpriteName = string.Empty;
		
		if(requestedItem.Contains("hair")) {
			iconSpriteName = HAIR_ICON_NAME;
		}
		else if(requestedItem.Contains("shirt")) {
			iconSpriteName = TOP_ICON_NAME;
		}
		else if(requestedItem.Contains("skirt")) {
			iconSpriteName = BOTTOM_ICON_NAME;
		}
		else if(requestedItem.Contains("shoe")) {
			iconSpriteName = SHOE_ICON_NAME;
		}
		else if(requestedItem.Contains("acc")) {
			iconSpriteName = ACCESSORY_ICON_NAME;
		}

		return iconSpriteName;
	}
	
	private void OnBubbleLineShownCallback(RequestBubble bubble) {
		m_RequestBubble.ShowBubble(false);

		// The checkmark sound, the checkmark-in animation and the mentor's item-chosen animation
		// play only when this Show asked for a checkmark.
		if(m_ShowCheckmark) {
			if(m_CheckmarkPops != null) {
				AudioManager.Instance.PlaySFX(m_CheckmarkPops);
			}
			m_Checkmark.Play(CHECKMARK_IN);
			
			if(m_MentorContainer != null) {
				m_MentorContainer.PlayItemChosenAnimation();
			}
		}
	}
	
	private void OnBubbleLinePoppedCallback(RequestBubble bubble) {
		m_RequestBubble.PopBubble();
		
		if(m_BubblePops != null) {
			AudioManager.Instance.PlaySFX(m_BubblePops);
		}		
		
		// The pop timer waits the bubble's pop time plus a 0.5-second buffer before OnBubblePopped
		// starts the wait-and-hide coroutine.
		float popTime = BUBBLE_POP_TIME_BUFFER + m_RequestBubble.PopBubble();
		
		m_RequestSprite.gameObject.SetActive(false);
		m_HintSprite.gameObject.SetActive(false);
		m_BubblePopTimer.m_OnDone = OnBubblePopped;
		m_BubblePopTimer.Start(popTime);
	}
	
	private IEnumerator ShowPanel() {
		yield return null;
		m_UIPanel.Show();
	}
}
