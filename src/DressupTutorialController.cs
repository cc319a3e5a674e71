using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dress-up tutorial, played the first time through the dress-up steps (until EndTutorial,
/// saved on the device). A step view initializes it with the stage its step starts at (the INIT
/// stage of its clothing slot) and starts it. Each stage is announced to the observers (the step
/// views, as the stage value) and plays its voice-over lines; when they end the next stage of the
/// slot follows (INIT, then SELECT, then COLOR for the hair and the face paint). After the last
/// stage of the slot the completion delegate given to Initialize runs.
/// </summary>
public class DressupTutorialController : Subject
{
	#region Delegates
	public delegate void OnTutorialCompletedDelegated();
	#endregion

	#region Enums
	/// <summary>
	/// The stages, slot by slot. Observers react to the stage names: SELECT stages open the trays,
	/// COLOR stages bring in the colour wheel and the brush.
	/// </summary>
	public enum eTutorialStage
	{
		INIT_SHIRT,
		SELECT_SHIRT,
		INIT_SKIRT,
		SELECT_SKIRT,
		INIT_SHOES,
		SELECT_SHOES,
		INIT_ACC,
		SELECT_ACC,
		INIT_HAIR,
		SELECT_HAIR,
		COLOR_HAIR,
		INIT_MAKEUP,
		SELECT_MAKEUP,
		COLOR_MAKEUP
	}
	#endregion

	#region Constants
	/// <summary>
	/// The stage following each stage; a stage missing here is the last of its slot.
	/// </summary>
	private static readonly Dictionary<eTutorialStage, eTutorialStage> NEXT_STAGES = new Dictionary<eTutorialStage, eTutorialStage>()
	{
		{ eTutorialStage.INIT_SHIRT, eTutorialStage.SELECT_SHIRT },
		{ eTutorialStage.INIT_SKIRT, eTutorialStage.SELECT_SKIRT },
		{ eTutorialStage.INIT_SHOES, eTutorialStage.SELECT_SHOES },
		{ eTutorialStage.INIT_ACC, eTutorialStage.SELECT_ACC },
		{ eTutorialStage.INIT_HAIR, eTutorialStage.SELECT_HAIR },
		{ eTutorialStage.SELECT_HAIR, eTutorialStage.COLOR_HAIR },
		{ eTutorialStage.INIT_MAKEUP, eTutorialStage.SELECT_MAKEUP },
		{ eTutorialStage.SELECT_MAKEUP, eTutorialStage.COLOR_MAKEUP }
	};

	/// <summary>
	/// The voice-over lines of each stage, played one after the other. A stage without lines
	/// moves on at once.
	/// </summary>
	private static readonly Dictionary<eTutorialStage, string[]> STAGE_VOS = new Dictionary<eTutorialStage, string[]>()
	{
		{ eTutorialStage.INIT_SHIRT, new string[] { VOConstants.DRESS_UP_TOP_INTRO } },
		{ eTutorialStage.SELECT_SHIRT, new string[] { VOConstants.DRESS_UP_TOP_SELECT } },
		{ eTutorialStage.SELECT_SKIRT, new string[] { VOConstants.DRESS_UP_BOTTOM_SELECT } },
		{ eTutorialStage.SELECT_SHOES, new string[] { VOConstants.DRESS_UP_SHOES_SELECT } },
		{ eTutorialStage.SELECT_ACC, new string[] { VOConstants.DRESS_UP_ACCESSORY_SELECT } },
		{ eTutorialStage.SELECT_HAIR, new string[] { VOConstants.DRESS_UP_HAIR_HAIRDO } },
		{ eTutorialStage.COLOR_HAIR, new string[] { VOConstants.DRESS_UP_HAIR_COLOUR } },
		{ eTutorialStage.INIT_MAKEUP, new string[] { VOConstants.DRESS_UP_INTRODUCTION } },
		{ eTutorialStage.SELECT_MAKEUP, new string[] { VOConstants.DRESS_UP_FACE_PICK_MASK } },
		{ eTutorialStage.COLOR_MAKEUP, new string[] { VOConstants.DRESS_UP_FACE_PICK_COLOUR, VOConstants.DRESS_UP_FACE_USE_BRUSH } }
	};
	#endregion

	#region Fields
	/// <summary>
	/// The controller whose tutorial runs, which the static calls act on.
	/// </summary>
	private static DressupTutorialController s_RunningController = null;

	protected eTutorialStage m_CurrentStage;
	protected bool m_IsInitialized = false;
	/// <summary>
	/// True from StartTutorial until the slot's last stage ends or the stage is force-ended.
	/// </summary>
	protected bool m_IsRunning = false;
	protected OnTutorialCompletedDelegated m_OnTutorialCompleted;
	/// <summary>
	/// The character's own face-paint lines, heard at the end of the face paint's COLOR stage.
	/// </summary>
	protected List<string> m_CustomFacePaintVOs = new List<string>();
	/// <summary>
	/// Raised by each stage start and each forced end, so the voice-over end of a stage that was
	/// left does not move the tutorial on.
	/// </summary>
	protected int m_StageCount = 0;
	#endregion

	#region Properties
	/// <summary>
	/// True once the tutorial was ended (EndTutorial), on this device for good.
	/// </summary>
	public static bool TutorialCompleted
	{
		get { return SaveManager.Instance.Load(GameConstants.SAVE_KEY_DRESS_UP_TUTORIAL_COMPLETED, false); }
	}

	#endregion

	#region Unity Calls
	protected override void OnDestroy()
	{
		if (s_RunningController == this)
		{
			s_RunningController = null;
		}
		m_OnTutorialCompleted = null;
		base.OnDestroy();
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Sets the stage the tutorial starts at and what runs after the last stage of that slot.
	/// </summary>
	public virtual void Initialize(eTutorialStage startStage, OnTutorialCompletedDelegated onTutorialCompleted)
	{
		m_CurrentStage = startStage;
		m_OnTutorialCompleted = onTutorialCompleted;
		m_IsInitialized = true;
		m_IsRunning = false;
	}

	/// <summary>
	/// Starts the stages from the start stage. Without Initialize, or once the tutorial is
	/// completed, it only runs the completion delegate (if any).
	/// </summary>
	public virtual void StartTutorial()
	{
		if (!m_IsInitialized || TutorialCompleted)
		{
			CompleteTutorialStages();
			return;
		}

		if (s_RunningController != null && s_RunningController != this)
		{
			s_RunningController.EndRunningStage();
		}
		s_RunningController = this;
		m_IsRunning = true;
		StartStage(m_CurrentStage);
	}

	/// <summary>
	/// Adds one of the character's face-paint lines to the face paint's COLOR stage.
	/// </summary>
	public virtual void AddCustomFacePaintVO(string voPath)
	{
		if (!string.IsNullOrEmpty(voPath) && !m_CustomFacePaintVOs.Contains(voPath))
		{
			m_CustomFacePaintVOs.Add(voPath);
		}
	}

	/// <summary>
	/// Stops the running tutorial where it is (the step is left): no later stage starts and the
	/// completion delegate does not run.
	/// </summary>
	public static void ForceEndTutorialStage()
	{
		if (s_RunningController != null)
		{
			s_RunningController.EndRunningStage();
			s_RunningController = null;
		}
	}

	/// <summary>
	/// Ends the tutorial for good: it is saved as completed and does not play again.
	/// </summary>
	public static void EndTutorial()
	{
		ForceEndTutorialStage();
		SaveManager.Instance.Save(GameConstants.SAVE_KEY_DRESS_UP_TUTORIAL_COMPLETED, true);
	}
	#endregion

	#region Stages
	protected virtual void StartStage(eTutorialStage stage)
	{
		m_CurrentStage = stage;
		int stageCount = ++m_StageCount;

		NotifyObservers(stage);

		// An observer may have ended the tutorial while hearing of the stage.
		if (!m_IsRunning || stageCount != m_StageCount)
		{
			return;
		}

		List<string> voPaths = new List<string>();
		if (STAGE_VOS.ContainsKey(stage))
		{
			voPaths.AddRange(STAGE_VOS[stage]);
		}
		if (stage == eTutorialStage.COLOR_MAKEUP)
		{
			voPaths.AddRange(m_CustomFacePaintVOs);
		}

		VOController.Instance.PlayVOSequence(voPaths.ToArray(), true, false, 0f, 0f, null, () => OnStageVOsEnded(stageCount));
	}

	protected virtual void OnStageVOsEnded(int stageCount)
	{
		// The stage was left (forced end or a later stage) before its lines ended.
		if (!m_IsRunning || stageCount != m_StageCount)
		{
			return;
		}

		if (NEXT_STAGES.ContainsKey(m_CurrentStage))
		{
			StartStage(NEXT_STAGES[m_CurrentStage]);
		}
		else
		{
			m_IsRunning = false;
			if (s_RunningController == this)
			{
				s_RunningController = null;
			}
			CompleteTutorialStages();
		}
	}

	protected virtual void EndRunningStage()
	{
		m_IsRunning = false;
		m_StageCount++;
	}

	protected void CompleteTutorialStages()
	{
		if (m_OnTutorialCompleted != null)
		{
			m_OnTutorialCompleted();
		}
	}
	#endregion
}
