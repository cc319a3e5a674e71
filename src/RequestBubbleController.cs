/*
 * Moves an inspector-assigned list of request bubbles through a staged sequence: created, parked
 * at a mentor container, line shown, chains shown and locked, moved to a center anchor, and
 * revealed. Callers pass optional delegates to Initialize, and each bubble is initialized with
 * this controller's private callbacks. Those callbacks advance the bubble's state, forward to the
 * caller's per-bubble delegate, and then fire the matching all-bubbles delegate once every bubble
 * has reached that state. The "Next" methods act on the first bubble in list order that is in a
 * given state, so list order sets play order. Moves are iTween tweens whose oncomplete messages
 * come back to this object's callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

public class RequestBubbleController : MonoBehaviour {

	
	//const
	const string SWOOSH_SFX_PATH = "Audio/SFX/MHFF_IG_TrayToJudgeNoChain";
	/// <summary>
	/// Step-name fragments tested by GetActivityName; the one that matches also becomes the prefix
	/// of the configuration keys.
	/// </summary>
	const string SHOOT_TO_BLOW = "ShootToBlow";
	const string SCREAM_TO_BURST = "ScreamToBurst";
	const string SLICE_TO_FILL = "SliceToFill";
	/// <summary>
	/// Key parts joined with the activity name and difficulty, for example
	/// ShootToBlow_NumberOfChains_2.
	/// </summary>
	const string NUMBER_OF_CHAINS = "NumberOfChains";
	const string NUMBER_OF_HITS_PER_CHAIN = "NumberOfHitsPerChain";
	/// <summary>
	/// Tween durations in seconds; the FTUX mentor move is slower than the normal one.
	/// </summary>
	const float MOVE_TO_CENTER_TIME = 1f;
	const float MOVE_TO_MENTOR_TIME = 0.5f;
	const float MOVE_TO_MENOR_FTUX_TIME = 2f;
	/// <summary>
	/// Intro timings in seconds, public so other classes can read them.
	/// </summary>
	public const float INTRO_TIMER_FTUX = 2f;
	public const float INTRO_TIMER = 0.2f;
	public const float INTRO_CHAINS_TIMER = 0.5f;

	//delegates and events
	public delegate void OnBubbleEvent(RequestBubble bubble);
	public delegate void OnAllBubblesSetToState();

	/// <summary>
	/// Per-bubble caller delegates stored by SetupCallbacks; each is invoked only when non-null.
	/// </summary>
	OnBubbleEvent m_OnBubbleMovedToCenter;
	OnBubbleEvent m_OnBubbleChainsShown;
	OnBubbleEvent m_OnBubbleMovedToMentor;
	OnBubbleEvent m_OnBubbleRevealed;
	OnBubbleEvent m_OnBubbleLineShown;
	OnBubbleEvent m_OnBubbleLinePopped;
	OnBubbleEvent m_OnBubbleHit;
	/// <summary>
	/// All-bubbles caller delegates, handed to CheckAllBubblesForStateCheck once every bubble
	/// reaches the matching state.
	/// </summary>
	OnAllBubblesSetToState m_OnAllBubblesRevealed;
	OnAllBubblesSetToState m_OnAllBubblesMovedToCenter;
	OnAllBubblesSetToState m_OnAllBubblesChainsShown;
	OnAllBubblesSetToState m_OnAllBubblesMovedToMentor;
	OnAllBubblesSetToState m_OnAllBubbleLinesShown;

	/// <summary>
	/// Loaded in Initialize and played on each move to a mentor.
	/// </summary>
	AudioClip m_BubbleSwooshSFX;

	[Header("WishBubbles")]
	[SerializeField]
	List<RequestBubble> m_RequestBubbles;

	[SerializeField]
	List<Transform> m_CenterRevealAnchors;

	[SerializeField]
	List<RequestBubbleContainer> m_BubbleContainers;

	/// <summary>
	/// Normal scale while parked at a mentor, big scale while shown at a center anchor.
	/// </summary>
	readonly Vector3 BUBBLE_NORMAL_SCALE = new Vector3(0.75f, 0.75f, 1f);
	readonly Vector3 BUBBLE_BIG_SCALE = new Vector3(1.5f, 1.5f, 1f);

	//properties
	public int NumberOfBubbles
	{
		get{return m_RequestBubbles.Count;}
	}

	/// <summary>
	/// Clears every stored delegate so no caller code runs after destruction, and asks each bubble
	/// that still exists to drop its delegates; the null check skips entries that are empty or
	/// already destroyed.
	/// </summary>
	public void OnDestroy()
	{
		m_OnBubbleMovedToCenter = null;
		m_OnBubbleChainsShown = null;
		m_OnBubbleMovedToMentor = null;
		m_OnBubbleRevealed = null;
		m_OnBubbleLineShown = null;
		m_OnBubbleLinePopped = null;
		m_OnBubbleHit = null;
		m_OnAllBubblesRevealed = null;
		m_OnAllBubblesMovedToCenter = null;
		m_OnAllBubblesChainsShown = null;
		m_OnAllBubblesMovedToMentor = null;
		m_OnAllBubbleLinesShown = null;

		foreach(RequestBubble bubble in m_RequestBubbles)
		{
			if (bubble != null)
			{
				bubble.RemoveDelegates();
			}
		}
	}

	//public methods
	public void Initialize(OnBubbleEvent onBubbleMovedToCenter = null, 
	                        OnAllBubblesSetToState onAllBubblesMovedToCenter = null,
	                        OnBubbleEvent onBubbleMovedToMentor = null, 
	                        OnAllBubblesSetToState onAllBubblesMovedToMentor = null,
	                        OnBubbleEvent onBubbleChainsShown = null, 
	                        OnAllBubblesSetToState onAllBubblesChainsShown = null,
	                        OnBubbleEvent onBubbleLineShown = null,
	                        OnAllBubblesSetToState onAllBubbleLinesShown = null,
	                        OnBubbleEvent onBubbleLinePopped = null,
	                        OnBubbleEvent onBubbleHit = null,
	                        OnBubbleEvent onBubbleRevealed = null, 
	                        OnAllBubblesSetToState onAllBubblesRevealed = null)
	{
		SetupCallbacks(
			onBubbleMovedToCenter, 
			onAllBubblesMovedToCenter,
			onBubbleMovedToMentor, 
			onAllBubblesMovedToMentor,
			onBubbleChainsShown, 
			onAllBubblesChainsShown,
			onBubbleLineShown,
			onAllBubbleLinesShown,
			onBubbleLinePopped,
			onBubbleHit,
			onBubbleRevealed, 
			onAllBubblesRevealed);

		m_BubbleSwooshSFX = Resources.Load(SWOOSH_SFX_PATH) as AudioClip;

		for(int i = 0; i < m_RequestBubbles.Count; i++)
		{
			// This overload gives every bubble zero chains and zero hits per chain, and false as
			// the last argument.
			m_RequestBubbles[i].Initialize(i, 0, 0, OnBubbleLineShownCallback, OnBubbleChainsShownCallback, OnBubbleLinePoppedCallback, OnBubbleHitCallback, OnBubbleRevealedCallback, false);
		}
	}


	/// <summary>
	/// Same wiring as the other overload, but chain and hit counts come from configuration for the
	/// current activity and difficulty, and the last argument is true.
	/// </summary>
	public void Initialize(int difficultyLevel, OnBubbleEvent onBubbleMovedToCenter = null, 
		OnAllBubblesSetToState onAllBubblesMovedToCenter = null,
		OnBubbleEvent onBubbleMovedToMentor = null, 
		OnAllBubblesSetToState onAllBubblesMovedToMentor = null,
		OnBubbleEvent onBubbleChainsShown = null, 
		OnAllBubblesSetToState onAllBubblesChainsShown = null,
		OnBubbleEvent onBubbleLineShown = null,
		OnAllBubblesSetToState onAllBubbleLinesShown = null,
		OnBubbleEvent onBubbleLinePopped = null,
		OnBubbleEvent onBubbleHit = null,
		OnBubbleEvent onBubbleRevealed = null, 
		OnAllBubblesSetToState onAllBubblesRevealed = null)
	{
		SetupCallbacks(
			onBubbleMovedToCenter, 
			onAllBubblesMovedToCenter,
			onBubbleMovedToMentor, 
			onAllBubblesMovedToMentor,
			onBubbleChainsShown, 
			onAllBubblesChainsShown,
			onBubbleLineShown,
			onAllBubbleLinesShown,
			onBubbleLinePopped,
			onBubbleHit,
			onBubbleRevealed, 
			onAllBubblesRevealed);

		m_BubbleSwooshSFX = Resources.Load(SWOOSH_SFX_PATH) as AudioClip;

		string activityName = GetActivityName();
		// Example: a step containing ScreamToBurst with difficulty 3 reads
		// ScreamToBurst_NumberOfChains_3; the value falls back to 0 when the key is absent.
		int numChains = ConfigurationManager.Instance.GetIntValue(activityName + "_" + NUMBER_OF_CHAINS + "_" + difficultyLevel, 0);
		int numHitsPerChain = ConfigurationManager.Instance.GetIntValue(activityName + "_" + NUMBER_OF_HITS_PER_CHAIN + "_" + difficultyLevel, 0);

		for(int i = 0; i < m_RequestBubbles.Count; i++)
		{
			m_RequestBubbles[i].Initialize(i, 
				numChains, 
				numHitsPerChain, 
				OnBubbleLineShownCallback, 
				OnBubbleChainsShownCallback, 
				OnBubbleLinePoppedCallback, 
				OnBubbleHitCallback, 
				OnBubbleRevealedCallback, 
				true);
		}
	}

	/// <summary>
	/// Only the first CREATED bubble in list order gets its line shown; later CREATED bubbles wait
	/// for further calls.
	/// </summary>
	public void StartBubbleLineOnNextBubble()
	{
		for (int i = 0; i < m_RequestBubbles.Count; i++)
		{
			if (m_RequestBubbles[i].BubbleState == RequestBubble.eBubbleState.CREATED)
			{
				m_RequestBubbles[i].ShowBubbleLine();
				break;
			}
		}
	}

	/// <summary>
	/// Linear search by the bubble lock's mentor; returns the first match or null.
	/// </summary>
	public RequestBubble GetBubbleByMentor(GameEnums.eMentor mentor)
	{
		for(int i = 0; i < m_RequestBubbles.Count; i++)
		{
			if (m_RequestBubbles[i].Lock.Mentor == mentor)
			{
				return m_RequestBubbles[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Compares by reference and returns -1 for null or for a bubble not in the list.
	/// </summary>
	public int GetIndexOfBubble(RequestBubble bubble)
	{
		if (bubble != null)
		{
			for(int i = 0; i < m_RequestBubbles.Count;i ++)
			{
				if (m_RequestBubbles[i] == bubble)
				{
					return i;
				}
			}
		}

		return -1;
	}

	/// <summary>
	/// Takes the first bubble in REVEALED_IN_PANEL state; does nothing if there is none.
	/// </summary>
	public void MoveNextBubbleToCenter()
	{
		RequestBubble bubbleToMove = null;

		for (int i = 0; i < m_RequestBubbles.Count; i++)
		{
			if (m_RequestBubbles[i].BubbleState == RequestBubble.eBubbleState.REVEALED_IN_PANEL)
			{
				bubbleToMove = m_RequestBubbles[i];
				break;
			}
		}

		if (bubbleToMove != null)
		{
			// Reparenting first makes local zero the anchor's position, so the local MoveTo lands
			// the bubble on the anchor with the same index.
			bubbleToMove.transform.parent = m_CenterRevealAnchors[GetIndexOfBubble(bubbleToMove)];
			iTween.ScaleTo(bubbleToMove.gameObject, BUBBLE_BIG_SCALE, MOVE_TO_CENTER_TIME);
			// On completion iTween sends OnBubbleMovedToCenterCallback to this gameObject with the
			// bubble as its parameter.
			iTween.MoveTo(bubbleToMove.gameObject, iTween.Hash("position", Vector3.zero, "time", MOVE_TO_CENTER_TIME, "oncomplete", "OnBubbleMovedToCenterCallback", "oncompleteparams", bubbleToMove, "oncompletetarget", this.gameObject, "islocal", true));
		}
	}

	public void ActivateNextBubbleLine()
	{
		RequestBubble bubbleToShowLine = null;

		for (int i = 0; i < m_RequestBubbles.Count; i++)
		{
			if (m_RequestBubbles[i].BubbleState == RequestBubble.eBubbleState.CREATED)
			{
				bubbleToShowLine = m_RequestBubbles[i];
				break;
			}
		}

		if (bubbleToShowLine != null)
		{
			bubbleToShowLine.ShowBubbleLine();
		}
	}

	/// <summary>
	/// Acts only on the first bubble that has its line shown but no chains yet.
	/// </summary>
	public void ActivateNextBubbleChains()
	{
		RequestBubble bubbleToShowChains = null;
		
		for (int i = 0; i < m_RequestBubbles.Count; i++)
		{
			if (m_RequestBubbles[i].BubbleState == RequestBubble.eBubbleState.MENTOR_WITH_LINE)
			{
				bubbleToShowChains = m_RequestBubbles[i];
				break;
			}
		}
		
		if (bubbleToShowChains != null)
		{
			bubbleToShowChains.ActivateChains(false, false, false);
		}
	}

	/// <summary>
	/// Activates chains on every bubble in MENTOR_WITH_LINE; the third argument is true only for
	/// the bubble at list index 0.
	/// </summary>
	public void ActivateAllBubbleChains(bool isFTUX = false)
	{
		for (int i = 0; i < m_RequestBubbles.Count; i++)
		{
			if (m_RequestBubbles[i].BubbleState == RequestBubble.eBubbleState.MENTOR_WITH_LINE)
			{
				m_RequestBubbles[i].ActivateChains(true,isFTUX, i==0);
			}
		}
	}
	
	/// <summary>
	/// The first bubble that is CREATED or CENTER is chosen; when there is none, null is passed on
	/// and MoveBubbleToMentor does nothing.
	/// </summary>
	public void MoveNextBubbleToMentor(bool isFTUX = false)
	{
		RequestBubble bubbleToMove = null;

		for (int i = 0; i < m_RequestBubbles.Count; i++)
		{
			if ((m_RequestBubbles[i].BubbleState == RequestBubble.eBubbleState.CREATED) ||
			    (m_RequestBubbles[i].BubbleState == RequestBubble.eBubbleState.CENTER))
			{
				bubbleToMove = m_RequestBubbles[i];
				break;
			}
		}

		MoveBubbleToMentor(bubbleToMove, isFTUX);
	}

	/// <summary>
	/// A CREATED bubble is shown before it moves. If no container matches the bubble's mentor,
	/// nothing moves, no sound plays and the moved-to-mentor callback never fires. FTUX lengthens
	/// only the move from 0.5 to 2 seconds; the scale tween stays at 0.5.
	/// </summary>
	public void MoveBubbleToMentor(RequestBubble bubbleToMove, bool isFTUX)
	{
		if (bubbleToMove != null)
		{
			if (bubbleToMove.BubbleState == RequestBubble.eBubbleState.CREATED)
			{
				bubbleToMove.ShowBubble(true);
			}

			// The bubble goes to the container whose mentor matches its lock's mentor.
			RequestBubbleContainer container = GetBubbleContainer(bubbleToMove.Lock.Mentor);

			if (container != null)
			{
				bubbleToMove.transform.parent = container.transform;
				iTween.ScaleTo(bubbleToMove.gameObject, BUBBLE_NORMAL_SCALE, MOVE_TO_MENTOR_TIME);

				if (isFTUX)
				{
					iTween.MoveTo(bubbleToMove.gameObject, iTween.Hash("position", Vector3.zero, "time", MOVE_TO_MENOR_FTUX_TIME, "oncomplete", "OnBubbleMovedToMentorCallback", "oncompleteparams", bubbleToMove, "oncompletetarget", this.gameObject, "islocal", true));
				}
				else
				{
					iTween.MoveTo(bubbleToMove.gameObject, iTween.Hash("position", Vector3.zero, "time", MOVE_TO_MENTOR_TIME, "oncomplete", "OnBubbleMovedToMentorCallback", "oncompleteparams", bubbleToMove, "oncompletetarget", this.gameObject, "islocal", true));
				}

				AudioManager.Instance.PlaySFX(m_BubbleSwooshSFX);
			}
		}
	}
	
	/// <summary>
	/// bubbleIndex must be a valid index into m_RequestBubbles.
	/// </summary>
	public void RevealBubble(int bubbleIndex)
	{
		m_RequestBubbles[bubbleIndex].RevealBubble(true);
	}
	
	/// <summary>
	/// Targets the first bubble that is locked with chains; nothing happens when none is.
	/// </summary>
	public void InflateBubble()
	{
		RequestBubble bubbleToInflate = FindNextBurstableBubble();

		if (bubbleToInflate != null)
		{
			bubbleToInflate.InflateBubble();
		}
	}

	/// <summary>
	/// Same target as InflateBubble(), but inflates it fully in one call.
	/// </summary>
	public void InflateBubbleToBurst()
	{
		RequestBubble bubbleToInflate = FindNextBurstableBubble();

		if (bubbleToInflate != null)
		{
			bubbleToInflate.InflateBubbleToFull();
		}
	}

	public void InflateBubble(RequestBubble bubble)
	{
		if (bubble != null)
		{
			bubble.InflateBubble();
		}
	}

	public void InflateBubble(GameEnums.eMentor mentor)
	{
		RequestBubble bubbleToInflate = GetBubbleFromMentor(mentor);

		if (bubbleToInflate != null)
		{
			bubbleToInflate.InflateBubble();
		}
	}

	/// <summary>
	/// Pops the line on every bubble, whatever its state.
	/// </summary>
	public void CloseAllBubbleTrails()
	{
		for(int i = 0; i < m_RequestBubbles.Count; i++)
		{
			m_RequestBubbles[i].PopLineBubbles();
		}
	}

	/// <summary>
	/// Resets the bubble with the fewest chains still left, ignoring bubbles with none left.
	/// </summary>
	public void ResetBubbleClosestToBursting()
	{
		RequestBubble bubbleToReset = FindBubbleClosestToBursting();
		
		if (bubbleToReset != null)
		{
			bubbleToReset.ResetBubble();
		}
	}

	public void PlayBubbleCountDownVO()
	{
		// Counts the bubbles not yet revealed in the panel. Example: 5 bubbles with 3 revealed
		// leaves 2 and plays the two-to-go line; counts above 2 play nothing.
		int bubblesLeft = m_RequestBubbles.Count;
		
		foreach(RequestBubble bubble in m_RequestBubbles)
		{
			if (bubble.BubbleState == RequestBubble.eBubbleState.REVEALED_IN_PANEL)
			{
				bubblesLeft --;
			}
		}

		switch(bubblesLeft)
		{
		case 2:
			VOController.Instance.PlayRandomVO(VOConstants.ACTIVITY_TWO_TO_GO_ALL);
			break;
		case 1:
			VOController.Instance.PlayRandomVO(VOConstants.ACTIVITY_ONE_TO_GO_ALL);
			break;
		case 0:
			VOController.Instance.PlayRandomVO(VOConstants.ACTIVITY_ALL_ITEMS_REVEALED_ALL);
			break;
		}
	}

	public void PulseBubbles()
	{
		for(int i = 0; i < m_RequestBubbles.Count; i++)
		{
			m_RequestBubbles[i].Pulse();
		}
	}
	
	/// <summary>
	/// Index of the first locked bubble; when none is locked it returns 0, which is the same as the
	/// first bubble's index.
	/// </summary>
	public int GetNextBurstableBubbleIndex()
	{
		for (int i = 0; i < m_RequestBubbles.Count; i++)
		{
			if (m_RequestBubbles[i].BubbleState == RequestBubble.eBubbleState.MENTOR_LOCKED_WTIH_LINE)
			{
				return i;
			}
		}

		return 0;
	}

	//private methods
	void SetupCallbacks(OnBubbleEvent onBubbleMovedToCenter, 
	                    OnAllBubblesSetToState onAllBubblesMovedToCenter,
	                    OnBubbleEvent onBubbleMovedToMentor, 
	                    OnAllBubblesSetToState onAllBubblesMovedToMentor,
	                    OnBubbleEvent onBubbleChainsShown, 
	                    OnAllBubblesSetToState onAllBubblesChainsShown,
	                    OnBubbleEvent onBubbleLineShown,
			            OnAllBubblesSetToState onAllBubbbleLinesShown,
	                    OnBubbleEvent onBubbleLinePopped,
	                    OnBubbleEvent onBubbleHit,
	                    OnBubbleEvent onBubbleRevealed, 
	                    OnAllBubblesSetToState onAllBubblesRevealed)
	{
		// Overwrites every stored delegate, so a later Initialize replaces earlier delegates and
		// sets omitted ones to null.
		m_OnBubbleMovedToCenter = onBubbleMovedToCenter;
		m_OnAllBubblesMovedToCenter = onAllBubblesMovedToCenter;
		m_OnBubbleChainsShown = onBubbleChainsShown;
		m_OnAllBubblesChainsShown = onAllBubblesChainsShown;
		m_OnBubbleMovedToMentor = onBubbleMovedToMentor;
		m_OnAllBubblesMovedToMentor = onAllBubblesMovedToMentor;
		m_OnBubbleLineShown = onBubbleLineShown;
		m_OnAllBubbleLinesShown = onAllBubbbleLinesShown;
		m_OnBubbleLinePopped = onBubbleLinePopped;
		m_OnBubbleHit = onBubbleHit;
		m_OnBubbleRevealed = onBubbleRevealed;
		m_OnAllBubblesRevealed = onAllBubblesRevealed;
	}

	/// <summary>
	/// Returns the first container for the mentor, or null.
	/// </summary>
	RequestBubbleContainer GetBubbleContainer(GameEnums.eMentor mentor)
	{
		for(int i = 0; i < m_BubbleContainers.Count; i++)
		{
			if (m_BubbleContainers[i].Mentor == mentor)
			{
				return m_BubbleContainers[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Tests the current step's name in a fixed order and returns the first fragment it contains,
	/// or an empty string if none match.
	/// </summary>
	string GetActivityName()
	{
		string stepname = StepManager.Instance.GetCurrentStep().ToString();

		if (stepname.Contains(SHOOT_TO_BLOW))
		{
			return SHOOT_TO_BLOW;
		}
		else if (stepname.Contains(SCREAM_TO_BURST))
		{
			return SCREAM_TO_BURST;
		}
		else if (stepname.Contains(SLICE_TO_FILL))
		{
			return SLICE_TO_FILL;
		}

		return string.Empty;
	}

	RequestBubble FindNextBurstableBubble()
	{
		for (int i = 0; i < m_RequestBubbles.Count; i++)
		{
			if (m_RequestBubbles[i].BubbleState == RequestBubble.eBubbleState.MENTOR_LOCKED_WTIH_LINE) 
			{
				return m_RequestBubbles[i];
			}
		}
		
		return null;
	}

	RequestBubble FindBubbleClosestToBursting()
	{
		// 100 acts as the starting upper bound, so a bubble only counts if it has between 1 and 99
		// chains left. Ties keep the earliest bubble. Example: chains left 0, 3, 1 picks the third
		// bubble.
		int closestChainNumber = 100;
		RequestBubble bubbleToReturn = null;
		foreach(RequestBubble bubble in m_RequestBubbles)
		{
			if (bubble.NumberOfChainsLeft > 0 && bubble.NumberOfChainsLeft < closestChainNumber)
			{
				closestChainNumber = bubble.NumberOfChainsLeft;
				bubbleToReturn = bubble;
			}
		}

		return bubbleToReturn;
	}

	RequestBubble GetBubbleFromMentor(GameEnums.eMentor mentor)
	{
		foreach (RequestBubble bubble in m_RequestBubbles)
		{
			if (bubble.Lock.Mentor == mentor)
			{
				return bubble;
			}
		}

		return null;
	}

	void CheckAllBubblesForStateCheck(RequestBubble.eBubbleState trueState, OnAllBubblesSetToState onAllBubblesSetToState)
	{
		// Returns early as soon as any bubble is in a different state. With an empty list the loop
		// passes and the delegate fires.
		for (int i = 0; i < m_RequestBubbles.Count; i++)
		{
			if (m_RequestBubbles[i].BubbleState != trueState)
			{
				return;
			}
		}

		// Telemetry is sent once per game flow, guarded by its flag and only for the revealed
		// state, as one event per bubble using request item i.
		if (!StepManager.Instance.GameFlow.JudgeCompletedTelemetryCalled && trueState == RequestBubble.eBubbleState.REVEALED_IN_PANEL)
		{
			StepManager.Instance.GameFlow.JudgeCompletedTelemetryCalled = true;
			for(int i = 0; i < m_RequestBubbles.Count; i++)
			{
				Telemetry.JudgesItems_Complete(StepManager.Instance.GameFlow.CurrentRequest.RequestItems[i].RequestValue, StepManager.Instance.GameFlow.Character.ToString());
			}
		}

		if (onAllBubblesSetToState != null)
		{
			onAllBubblesSetToState();
		}
	}

	//callbacks
	void OnBubbleMovedToCenterCallback(RequestBubble bubble)
	{
		// Reached through iTween's oncomplete message. The state is set before the delegate runs,
		// so the caller and the all-bubbles check both see CENTER.
		bubble.ChangeState(RequestBubble.eBubbleState.CENTER);

		if (m_OnBubbleMovedToCenter != null)
		{
			m_OnBubbleMovedToCenter(bubble);
		}

		CheckAllBubblesForStateCheck(RequestBubble.eBubbleState.CENTER, m_OnAllBubblesMovedToCenter);
	}

	void OnBubbleChainsShownCallback(RequestBubble bubble)
	{
		// Chains shown means the bubble is now locked, which makes it the target of the inflate
		// and burst lookups.
		bubble.ChangeState(RequestBubble.eBubbleState.MENTOR_LOCKED_WTIH_LINE);

		if (m_OnBubbleChainsShown != null)
		{
			m_OnBubbleChainsShown(bubble);
		}

		CheckAllBubblesForStateCheck(RequestBubble.eBubbleState.MENTOR_LOCKED_WTIH_LINE, m_OnAllBubblesChainsShown);
	}

	void OnBubbleMovedToMentorCallback(RequestBubble bubble)
	{
		// A first trip from CREATED leads to MENTOR_NO_LINE, and a return trip from CENTER leads
		// to REVEALED_MENTOR_NO_LINE.
		if (bubble.BubbleState == RequestBubble.eBubbleState.CREATED)
		{
			bubble.ChangeState(RequestBubble.eBubbleState.MENTOR_NO_LINE);
		}
		else if (bubble.BubbleState == RequestBubble.eBubbleState.CENTER)
		{
			bubble.ChangeState(RequestBubble.eBubbleState.REVEALED_MENTOR_NO_LINE);
		}

		if (m_OnBubbleMovedToMentor != null)
		{
			m_OnBubbleMovedToMentor(bubble);
		}

		// Fires the all-moved delegate only when every bubble is in MENTOR_NO_LINE, so return
		// trips from center never complete it.
		CheckAllBubblesForStateCheck(RequestBubble.eBubbleState.MENTOR_NO_LINE, m_OnAllBubblesMovedToMentor);
	}

	void OnBubbleLineShownCallback(RequestBubble bubble)
	{
		// Line states mirror the mentor states, with the unrevealed and revealed variants kept
		// separate.
		if (bubble.BubbleState == RequestBubble.eBubbleState.MENTOR_NO_LINE)
		{
			bubble.ChangeState(RequestBubble.eBubbleState.MENTOR_WITH_LINE);
		}
		else if (bubble.BubbleState == RequestBubble.eBubbleState.REVEALED_MENTOR_NO_LINE)
		{
			bubble.ChangeState(RequestBubble.eBubbleState.REVEALED_MENTOR_WITH_LINE);
		}

		if (m_OnBubbleLineShown != null)
		{
			m_OnBubbleLineShown(bubble);
		}

		// Both checks share one delegate, which fires when all bubbles are in either line state.
		// With an empty list both checks pass and it fires twice.
		CheckAllBubblesForStateCheck(RequestBubble.eBubbleState.MENTOR_WITH_LINE, m_OnAllBubbleLinesShown);
		CheckAllBubblesForStateCheck(RequestBubble.eBubbleState.REVEALED_MENTOR_WITH_LINE, m_OnAllBubbleLinesShown);
	}

	void OnBubbleRevealedCallback(RequestBubble revealedBubble)
	{
		// The state is left unchanged here; the all-revealed check reads the bubbles' current
		// states.
		if (m_OnBubbleRevealed != null)
		{
			m_OnBubbleRevealed(revealedBubble);
		}

		CheckAllBubblesForStateCheck(RequestBubble.eBubbleState.REVEALED_IN_PANEL, m_OnAllBubblesRevealed);
	}

	void OnBubbleHitCallback(RequestBubble hitBubble)
	{
		// After the caller's delegate, the persistent Background item plays the mentor reaction
		// for this bubble's list index.
		if (m_OnBubbleHit != null)
		{
			m_OnBubbleHit(hitBubble);
		}

		(StepManager.Instance.PersistentObjects["Background"] as BackgroundStepItem).PlayMentorBubbleHitReaction(GetIndexOfBubble(hitBubble));
	}

	void OnBubbleLinePoppedCallback(RequestBubble requestBubble)
	{
		// Only forwards the event; no state change or all-bubbles check follows.
		if (m_OnBubbleLinePopped != null)
		{
			m_OnBubbleLinePopped(requestBubble);
		}
	}
}
