using UnityEngine;

/// <summary>
/// PausePanelController is the controller/factory of the information menu which
/// contains the following buttons: exit (top left), step navigation (top right/left) and voice over
/// </summary>
public class PausePanelController : MonoBehaviour
{
	#region CONSTANTS
	private const string PAUSE_PANEL_PREFAB_PATH = "Prefabs/GameScene/";
	private const string PAUSE_PANEL_PREFAB_NAME = "PauseButtonContainer";
	private const string PAUSE_POPUP_ACTION = "GO_TO_PAUSE_POPUP";
	/// <summary>
	/// Default time in seconds for both slide directions; the two properties can change each one
	/// separately.
	/// </summary>
	private const float SLIDE_DURATION = 0.3f;
	#endregion

	#region MEMBER VARIABLES
	private bool m_IsClosing = false;
	/// <summary>
	/// The hidden spot is the default position plus this offset, so the panel slides 150 units up
	/// out of view.
	/// </summary>
	private Vector3 SLIDE_OFFSET = new Vector3(0.0f, 150.0f, 0.0f);
	private Vector3 m_DefaultPosition = Vector3.zero;

	private float m_SlideDurationHide = SLIDE_DURATION;
	private float m_SlideDurationShow = SLIDE_DURATION;

	protected PanelAnimationCompleteDelegate m_PanelAnimationCompleteDelegate;
	// Properties
	public PanelAnimationCompleteDelegate PanelAnimationComplete { set { m_PanelAnimationCompleteDelegate = value; } }
	#endregion

	#region MEMBER FIELDS
	private InterpolationAnimation m_Animation;

	private GameObject m_PausePanelContainer;

	private static PausePanelController m_Instance = null;

	private System.Collections.Generic.List<LocalizedText> m_LocalizedText = new System.Collections.Generic.List<LocalizedText>();
	#endregion
	
	#region MEMBER PROPERTIES

	/// <summary>
	/// Gets a value indicating whether this <see cref="PausePanelController"/> is instance null.
	/// </summary>
	/// <value><c>true</c> if instance null; otherwise, <c>false</c>.</value>
	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	/// <summary>
	/// Gets the singleton Instance of the <see cref="PausePanelController"/> class. Create if none exist
	/// </summary>
	/// <value>The instance.</value>
	public static PausePanelController Instance
	{
		get
		{
			// Reuses a scene object named PausePanelController before creating one. A found object
			// without this component leaves the instance null.
			if (null == m_Instance)
			{
				GameObject objInstance = GameObject.Find("PausePanelController");
				if (null == objInstance)
				{
					objInstance = new GameObject("PausePanelController");
					m_Instance = objInstance.AddComponent<PausePanelController>();
				}
				else
				{
					m_Instance = objInstance.GetComponent<PausePanelController>();
				}
			}

			return m_Instance;
		}
	}

	/// <summary>
	/// Gets or sets the slide duration hide.
	/// </summary>
	/// <value>The slide duration hide.</value>
	public float SlideDurationHide
	{
		get { return m_SlideDurationHide; }
		set { m_SlideDurationHide = value; }
	}

	/// <summary>
	/// Gets or sets the slide duration show.
	/// </summary>
	/// <value>The slide duration show.</value>
	public float SlideDurationShow
	{
		get { return m_SlideDurationShow; }
		set { m_SlideDurationShow = value; }
	}
	#endregion

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		InitPauseMenu();
	}

	/// <summary>
	/// Initializes the pause menu. Loads the panel asset and instantiates it
	/// </summary>
	/// <returns><c>true</c>, if pause menu was inited, <c>false</c> otherwise.</returns>
	bool InitPauseMenu()
	{
		bool init = false;

		// An existing container in the scene is reused before the prefab is loaded, which avoids a
		// duplicate panel.
		m_PausePanelContainer = GameObject.Find(PAUSE_PANEL_PREFAB_NAME);
		if (null == m_PausePanelContainer)
		{
			GameObject prefab = Resources.Load(PAUSE_PANEL_PREFAB_PATH + PAUSE_PANEL_PREFAB_NAME) as GameObject;
			if (null != prefab)
			{
				m_PausePanelContainer = Instantiate(prefab) as GameObject;
				// Parenting the new panel to StepManager makes StepManager.Instance a requirement
				// at this point.
				m_PausePanelContainer.transform.parent = StepManager.Instance.transform;
			}
		}

		if (null != m_PausePanelContainer)
		{
			// The visible position, in the parent's space as the slides move the panel, is captured
			// before HideImmediately moves the panel, and IsHidden compares against it.
			m_DefaultPosition = m_PausePanelContainer.transform.localPosition;
			foreach (LocalizedText text in m_PausePanelContainer.GetComponentsInChildren<LocalizedText>())
			{
				m_LocalizedText.Add(text);
			}

			// The container's button is the pause button the step shows: it opens the pause popup.
			UIButton pauseButton = m_PausePanelContainer.GetComponentInChildren<UIButton>(true);
			if (null != pauseButton)
			{
				pauseButton.ButtonFiredResponse += OpenPausePopup;
			}

			init = true;
		}

		// Runs even when init fails, and then returns early because the container is null.
		HideImmediately();

		return init;
	}

	/// <summary>
	/// Opens the pause popup over the current step.
	/// </summary>
	void OpenPausePopup()
	{
		FlowManager.Instance.TriggerAction(PAUSE_POPUP_ACTION);
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy()
	{
		m_Instance = null;

		if (m_PausePanelContainer != null)
		{
			Destroy(m_PausePanelContainer);
			m_PausePanelContainer = null;
		}
	}

	/// <summary>
	/// Determines whether this instance is hidden.
	/// </summary>
	/// <returns><c>true</c> if this instance is hidden; otherwise, <c>false</c>.</returns>
	public bool IsHidden()
	{
		// Any position other than the default counts as hidden, including positions in the middle
		// of a slide.
		return m_PausePanelContainer.transform.localPosition != m_DefaultPosition;
	}

	/// <summary>
	/// Hide the PausePanelController
	/// </summary>
	public void Hide()
	{
		// A repeated Hide during an outgoing slide is ignored, so the slide does not restart.
		if (null == m_PausePanelContainer || m_IsClosing)
		{
			return;
		}

		// Stops any running slide so two interpolations never drive the panel at once.
		if (m_Animation != null)
		{
			m_Animation.StopAnimation();
			m_Animation = null;
		}

		Vector3 hidePos = m_DefaultPosition + SLIDE_OFFSET;
		m_Animation = InterpolationAnimation.InterpolateObject(
			m_PausePanelContainer,
			hidePos,
			transform.localEulerAngles,
			transform.localScale,
			m_SlideDurationHide, InterpolationAnimation.EaseInOutType.Quad,
			AnimationComplete);

		// _IsLocal is set before the slide starts.
		m_Animation._IsLocal = true;
		m_Animation.StartAnimation();

		m_IsClosing = true;
	}

	/// <summary>
	/// Show the PausePanelController
	/// </summary>
	public bool Show()
	{
		// Cleared first so a Show can interrupt a Hide and a later Hide is accepted again.
		m_IsClosing = false;

		if (null == m_PausePanelContainer)
		{
			// Incase something happened and the 
			// slide container as destroyed. Try to reinit it
			if (!InitPauseMenu())
			{
				return false;
			}
		}

		if (m_Animation != null)
		{
			m_Animation.StopAnimation();
			m_Animation = null;
		}

		m_Animation = InterpolationAnimation.InterpolateObject(
			m_PausePanelContainer,
			m_DefaultPosition,
			transform.localEulerAngles,
			transform.localScale,
			m_SlideDurationShow, InterpolationAnimation.EaseInOutType.Quad,
			AnimationComplete);

		m_Animation._IsLocal = true;
		m_Animation.StartAnimation();

		return true;
	}

	/// <summary>
	/// Hide the PausePanelController immediately
	/// </summary>
	public void HideImmediately()
	{
		if (null == m_PausePanelContainer)
		{
			return;
		}

		if (m_Animation != null)
		{
			m_Animation.StopAnimation();
			m_Animation = null;
		}

		Vector3 hidePos = m_DefaultPosition + SLIDE_OFFSET;
		m_PausePanelContainer.transform.localPosition = hidePos;
	}

	/// <summary>
	/// Unloads the pause panel.
	/// </summary>
	public void UnloadPausePanel()
	{
		m_LocalizedText.Clear();

		if (m_PausePanelContainer != null)
		{
			Destroy(m_PausePanelContainer.gameObject);
			m_PausePanelContainer = null;
		}
	}

	/// <summary>
	/// Animations the complete. Used when the animation completes and leaves the panel
	/// at its final position
	/// </summary>
	/// <param name="animatedObject">Animated object.</param>
	protected void AnimationComplete(GameObject animatedObject)
	{
		m_Animation = null;

		if (m_PanelAnimationCompleteDelegate != null)
		{
			// The hidden state is read before m_IsClosing is reset, and listeners learn which end
			// the slide reached.
			m_PanelAnimationCompleteDelegate(IsHidden());
		}

		m_IsClosing = false;
	}

	/// <summary>
	/// PanelAnimationCompleteDelegate called when the pause panel animates in/out
	/// </summary>
	public delegate void PanelAnimationCompleteDelegate(bool isHidden);
}
