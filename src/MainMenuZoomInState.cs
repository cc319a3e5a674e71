/*
 * Runs the main menu transition from character selection to the location map as a chain of
 * animation callbacks. OnBegin blocks touches, picks the container target for the selected
 * character and records telemetry. It then asks the location screen to load the map character,
 * passing SmallZoomOut as the callback. SmallZoomOut moves the camera and, on completion, runs
 * ZoomIn, which fades and overshoots the camera and container. ZoomIn's camera completion runs
 * SecondSmallZoomOut to settle them, and that stage's completion runs EndZoom, which snaps the
 * final values and sets m_IsDone. OnEnd hides the items and restores touch handling.
 */
using TelraTia.Extensions;
using UnityEngine;

public class MainMenuZoomInState : MainMenuState
{
	/// <summary>
	/// Id returned by GetNextStateId, naming the location selection state.
	/// </summary>
	private const string NEXT_STATE_ID = "LOCATION_SELECT_STATE";
	private const float SMALL_ZOOM_OUT_TIME_FACTOR = 0.7f;
	private const float SMALL_ZOOM_OUT_CAMERA_FACTOR = 1.1f;
	private const float ZOOM_IN_CAMERA_FACTOR = 0.95f;
	private const float ZOOM_IN_CONTAINER_FACTOR = 1.05f;
	private const float SECOND_SMALL_ZOOM_OUT_TIME_FACTOR = 0.5f;

	/// <summary>
	/// Per-character container targets chosen by FindContainerPosition; characters not listed keep
	/// MainMenuContext.DEFAULT_CONTAINER_ZOOM_IN_POSITION.
	/// </summary>
	private readonly Vector3 FRANKIE_STEIN_CONTAINER_POSITION = new Vector3(22.66f, -383.0f, 0.0f);
	private readonly Vector3 DRACULAURA_CONTAINER_POSITION = new Vector3(0.0f, -383.0f, 0.0f);
	private readonly Vector3 LAGOONA_BLUE_CONTAINER_POSITION = new Vector3(12.17f, -392.68f, 0.0f);
	private readonly Vector3 SPECTRA_VONDERGEIST_CONTAINER_POSITION = new Vector3(21.92f, -383.0f, 0.0f);
	private readonly Vector3 CLAWDEEN_WOLF_CONTAINER_POSITION = new Vector3(-8.3f, -403.79f, 0.0f);

	/// <summary>
	/// Overshoot added during ZoomIn. For a target of (0, -383, 0), the container first heads to
	/// (0, -408, 0), then SecondSmallZoomOut brings it back up 25 units.
	/// </summary>
	private static readonly Vector3 ZOOM_IN_CONTAINER_OFFSET = new Vector3(0.0f, -25.0f, 0.0f);

	/// <summary>
	/// Optional hooks, each called with the completed animation's object: the first when the
	/// opening camera move ends, the second when the main zoom ends.
	/// </summary>
	public InterpolationAnimation.InterpolationCompleteDelegate m_OnSmallZoomOutCompleted;
	public InterpolationAnimation.InterpolationCompleteDelegate m_OnZoomInCompleted;

	#region Serialized Variables
	[Header("Background")]
	[SerializeField]
	private MeshRenderer m_Background;

	[Header("SFX")]
	[SerializeField]
	private AudioClip m_OpenMapSFX;
	#endregion

	#region Private Variables
	/// <summary>
	/// Set by FindContainerPosition in OnBegin, then read by ZoomIn, SecondSmallZoomOut and
	/// EndZoom.
	/// </summary>
	private Vector3 m_ContainerPosition;

	/// <summary>
	/// Each holds the latest animation started for its target and is replaced at every stage;
	/// EndZoom clears both.
	/// </summary>
	private InterpolationAnimation m_CameraAnimation;
	private InterpolationAnimation m_ContainerAnimation;
	#endregion

	#region MainMenuState variables
	public override void OnBegin()
	{
		base.OnBegin();

		// Touch input stays off for the whole chain and is restored only in OnEnd.
		TouchManager.Instance.IsHandlingTouches = false;

		// Must run before the chain starts, because ZoomIn uses the position it sets.
		FindContainerPosition();

		Telemetry.Character_Selected(this.m_MainMenuContext.CurrentGhoulSelectionScrollDataItem.Character.ToString());

		// The selection is logged once, then once more as paid or trial, depending on whether the
		// store reports any purchase.
		if (InAppStoreController.Instance.HasUserPurchasedProducts()) {
			Telemetry.Character_Selected_Paid(this.m_MainMenuContext.CurrentGhoulSelectionScrollDataItem.Character.ToString());
		} else {
			Telemetry.Character_Selected_Trial(this.m_MainMenuContext.CurrentGhoulSelectionScrollDataItem.Character.ToString());
		}

		// SmallZoomOut is handed to the location screen as a callback, so the zoom waits until
		// that callback is invoked.
		m_MainMenuContext.LocationSelectionScreen.LoadMapCharacter(m_MainMenuContext.CurrentGhoulSelectionScrollDataItem.Character, SmallZoomOut);
		// Stays off while the map is shown; MainMenuZoomOutState.OnEnd sets it back to true.
		m_MainMenuContext.CurrentGhoulSelectionScrollDataItem.CanLightAndDarkCrossfade = false;

		AudioManager.Instance.PlaySFX(m_OpenMapSFX);
	}

	public override void OnEnd()
	{
		base.OnEnd();

		// Passes false, mirroring the ToggleItems(true) call in the zoom-out state's OnBegin.
		m_MainMenuContext.ToggleItems(false);

		TouchManager.Instance.IsHandlingTouches = true;
	}

	/// <summary>
	/// Progress comes only from the callback chain; completion is reported by EndZoom setting
	/// m_IsDone.
	/// </summary>
	public override void UpdateState()
	{
		base.UpdateState();
	}

	public override string GetNextStateId()
	{
		return NEXT_STATE_ID;
	}
	#endregion

	#region MainMenuZoomInState
	private void SmallZoomOut()
	{
		// First stage, 0.175 seconds back to the initial camera position, with ZoomIn run on
		// completion.
		m_CameraAnimation = InterpolationAnimation.InterpolateCamera(CameraManager.Instance.MainCamera, GameConstants.CAMERA_INITIAL_POSITION, Vector3.zero, 422.40f, 0.175f, InterpolationAnimation.EaseInOutType.Quad, ZoomIn);
		m_CameraAnimation.StartAnimation();
	}

	private void ZoomIn(GameObject gameobject)
	{
		if (m_OnSmallZoomOutCompleted != null) {
			m_OnSmallZoomOutCompleted(gameobject);
		}

		// These fades and both interpolations below share ZOOM_TIME, so they finish together when
		// the camera's completion fires.
		m_MainMenuContext.CurrentGhoulSelectionScrollDataItem.FadeLightCharacter(0.0f, MainMenuContext.ZOOM_TIME);

		this.StartStoppableCoroutine(
			GenericFunctions.FadeRenderer(m_MainMenuContext.LocationSelectionScreen.MapCharacter.CharacterSprite.GetComponent<Renderer>(), 1.0f, MainMenuContext.ZOOM_TIME));

		this.StartStoppableCoroutine(
			GenericFunctions.FadeRenderer(m_Background, 1.0f, MainMenuContext.ZOOM_TIME));

		// The container overshoots in position, by ZOOM_IN_CONTAINER_OFFSET, and in scale, to 1.05
		// times the zoom-in scale.
		m_ContainerAnimation = InterpolationAnimation.InterpolateObject(m_MainMenuContext.Container, m_ContainerPosition + ZOOM_IN_CONTAINER_OFFSET, Vector3.zero, MainMenuContext.CONTAINER_ZOOM_IN_SCALE * ZOOM_IN_CONTAINER_FACTOR, MainMenuContext.ZOOM_TIME, InterpolationAnimation.EaseInOutType.Quad);
		m_ContainerAnimation.StartAnimation();

		// Only the camera animation carries the next callback; the container animation has none
		// and relies on the same duration.
		m_CameraAnimation = InterpolationAnimation.InterpolateCamera(CameraManager.Instance.MainCamera, MainMenuContext.CAMERA_ZOOM_IN_POSITION, Vector3.zero, 280.25f, MainMenuContext.ZOOM_TIME, InterpolationAnimation.EaseInOutType.Quad, SecondSmallZoomOut);
		m_CameraAnimation.StartAnimation();
	}

	private void SecondSmallZoomOut(GameObject gameobject)
	{
		if (m_OnZoomInCompleted != null) {
			m_OnZoomInCompleted(gameobject);
		}

		// Settle stage of 0.125 seconds: the container returns to its exact target position and
		// scale while the camera reaches CAMERA_ZOOM_IN_SIZE.
		m_ContainerAnimation = InterpolationAnimation.InterpolateObject(m_MainMenuContext.Container, m_ContainerPosition, Vector3.zero, MainMenuContext.CONTAINER_ZOOM_IN_SCALE, 0.125f, InterpolationAnimation.EaseInOutType.Quad);
		m_ContainerAnimation.StartAnimation();

		m_CameraAnimation = InterpolationAnimation.InterpolateCamera(CameraManager.Instance.MainCamera, MainMenuContext.CAMERA_ZOOM_IN_POSITION, Vector3.zero, MainMenuContext.CAMERA_ZOOM_IN_SIZE, 0.125f, InterpolationAnimation.EaseInOutType.Quad, EndZoom);
		m_CameraAnimation.StartAnimation();
	}

	private void EndZoom(GameObject gameobject)
	{
		m_CameraAnimation = null;
		m_ContainerAnimation = null;

		// Final values are written directly, so the resting camera and container match their
		// targets wherever the interpolation stopped.
		CameraManager.Instance.MainCamera.transform.position = MainMenuContext.CAMERA_ZOOM_IN_POSITION;
		CameraManager.Instance.MainCamera.orthographicSize = MainMenuContext.CAMERA_ZOOM_IN_SIZE;

		m_MainMenuContext.Container.transform.position = m_ContainerPosition;
		m_MainMenuContext.Container.transform.localScale = MainMenuContext.CONTAINER_ZOOM_IN_SCALE;

		m_IsDone = true;
	}

	private void FindContainerPosition()
	{
		// The default is set first; the switch overrides it only for the listed characters.
		m_ContainerPosition = MainMenuContext.DEFAULT_CONTAINER_ZOOM_IN_POSITION;

		switch (m_MainMenuContext.CurrentGhoulSelectionScrollDataItem.Character) {
			case GameEnums.eCharacter.FRANKIE_STEIN: {
				m_ContainerPosition = FRANKIE_STEIN_CONTAINER_POSITION;
				break;
			}
			case GameEnums.eCharacter.DRACULAURA: {
				m_ContainerPosition = DRACULAURA_CONTAINER_POSITION;
				break;
			}
			case GameEnums.eCharacter.SPECTRA_VONDERGEIST: {
				m_ContainerPosition = SPECTRA_VONDERGEIST_CONTAINER_POSITION;
				break;
			}
			case GameEnums.eCharacter.LAGOONA_BLUE: {
				m_ContainerPosition = LAGOONA_BLUE_CONTAINER_POSITION;
				break;
			}
			case GameEnums.eCharacter.CLAWDEEN_WOLF: {
				m_ContainerPosition = CLAWDEEN_WOLF_CONTAINER_POSITION;
				break;
			}
		}
	}
	#endregion
}
