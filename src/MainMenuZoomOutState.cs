/*
 * Runs the reverse transition, from the location map back to character selection, as a chain of
 * animation callbacks. OnBegin blocks touches, closes the map, shows the items and calls
 * SmallZoomIn, a short overshoot. Its camera completion runs ZoomOut, which fades the map visuals
 * out and the light character in. ZoomOut also returns the container to its origin and the camera
 * to its initial position. SecondSmallZoomIn then restores the initial camera size, and EndZoom
 * snaps everything into place and sets m_IsDone.
 */
using TelraTia.Extensions;
using UnityEngine;

public class MainMenuZoomOutState : MainMenuState
{
	/// <summary>
	/// Id returned by GetNextStateId, naming the character selection state.
	/// </summary>
	private const string NEXT_STATE_ID = "CHARACTER_SELECT_STATE";
	private const float SMALL_ZOOM_IN_CONTAINER_FACTOR = 1.1f;
	private const float SMALL_ZOOM_IN_CAMERA_FACTOR = 0.95f;
	private const float ZOOM_OUT_CAMERA_FACTOR = 1.05f;

	/// <summary>
	/// Optional hooks, each called with the animated object when the overshoot stage and the main
	/// zoom stage end.
	/// </summary>
	public InterpolationAnimation.InterpolationCompleteDelegate m_OnSmallZoomInCompleted;
	public InterpolationAnimation.InterpolationCompleteDelegate m_OnZoomOutCompleted;

	#region Serialized Variables
	[Header("Background")]
	[SerializeField]
	private MeshRenderer m_Background;
	#endregion

	private InterpolationAnimation m_CameraAnimation;
	private InterpolationAnimation m_ContainerAnimation;

	#region MainMenuState variables
	public override void OnBegin()
	{
		base.OnBegin();

		// Touch handling stays off until OnEnd, after every stage has finished.
		TouchManager.Instance.IsHandlingTouches = false;

		m_MainMenuContext.LocationSelectionScreen.CloseMap();
		m_MainMenuContext.ToggleItems(true);

		SmallZoomIn();
	}

	public override void OnEnd()
	{
		base.OnEnd();

		// Runs after the chain. Touches are then turned back on, and light/dark crossfade is
		// re-enabled, undoing what MainMenuZoomInState.OnBegin turned off.
		m_MainMenuContext.ToggleMapBackButton();

		TouchManager.Instance.IsHandlingTouches = true;

		m_MainMenuContext.CurrentGhoulSelectionScrollDataItem.CanLightAndDarkCrossfade = true;
	}

	public override void UpdateState()
	{
		base.UpdateState();
	}

	public override string GetNextStateId()
	{
		return NEXT_STATE_ID;
	}
	#endregion

	#region MainMenuZoomOutState

	private void SmallZoomIn()
	{
		// The overshoot is relative to the current position: a container at (0, -383, 0) heads to
		// (0, -433, 0) while growing to 1.1 times the zoom-in scale, over 0.175 seconds.
		m_ContainerAnimation = InterpolationAnimation.InterpolateObject(m_MainMenuContext.Container, m_MainMenuContext.Container.transform.position + new Vector3(0.0f, -50.0f, 0.0f), Vector3.zero, MainMenuContext.CONTAINER_ZOOM_IN_SCALE * SMALL_ZOOM_IN_CONTAINER_FACTOR, 0.175f, InterpolationAnimation.EaseInOutType.Quad);
		m_ContainerAnimation.StartAnimation();

		// The camera carries the ZoomOut callback; the container animation has none and uses the
		// same 0.175 seconds.
		m_CameraAnimation = InterpolationAnimation.InterpolateCamera(CameraManager.Instance.MainCamera, MainMenuContext.CAMERA_ZOOM_IN_POSITION, Vector3.zero, 280.25f, 0.175f, InterpolationAnimation.EaseInOutType.Quad, ZoomOut);
		m_CameraAnimation.StartAnimation();
	}

	private void ZoomOut(GameObject gameObject)
	{
		if (m_OnSmallZoomInCompleted != null) {
			m_OnSmallZoomInCompleted(gameObject);
		}

		this.StartStoppableCoroutine(
			GenericFunctions.FadeRenderer(m_Background, 0.0f, MainMenuContext.ZOOM_TIME));

		this.StartStoppableCoroutine(
			GenericFunctions.FadeRenderer(m_MainMenuContext.LocationSelectionScreen.MapCharacter.CharacterSprite.GetComponent<Renderer>(), 0.0f, MainMenuContext.ZOOM_TIME));

		m_MainMenuContext.CurrentGhoulSelectionScrollDataItem.FadeLightCharacter(1.0f, MainMenuContext.ZOOM_TIME);
		m_MainMenuContext.FadeMapRenderers(0.0f, MainMenuContext.ZOOM_TIME);

		// The container heads to the origin at unit scale, the same values EndZoom later writes
		// directly.
		m_ContainerAnimation = InterpolationAnimation.InterpolateObject(m_MainMenuContext.Container, Vector3.zero, Vector3.zero, Vector3.one, MainMenuContext.ZOOM_TIME, InterpolationAnimation.EaseInOutType.Quad);
		m_ContainerAnimation.StartAnimation();

		m_CameraAnimation = InterpolationAnimation.InterpolateCamera(CameraManager.Instance.MainCamera, GameConstants.CAMERA_INITIAL_POSITION, Vector3.zero, 403.20f, MainMenuContext.ZOOM_TIME, InterpolationAnimation.EaseInOutType.Quad, SecondSmallZoomIn);
		m_CameraAnimation.StartAnimation();
	}

	private void SecondSmallZoomIn(GameObject gameObject)
	{
		if (m_OnZoomOutCompleted != null) {
			m_OnZoomOutCompleted(gameObject);
		}

		// Only the camera is animated in this stage; the container gets no new animation here.
		m_CameraAnimation = InterpolationAnimation.InterpolateCamera(CameraManager.Instance.MainCamera, GameConstants.CAMERA_INITIAL_POSITION, Vector3.zero, GameConstants.CAMERA_INITIAL_SIZE, MainMenuContext.ZOOM_TIME, InterpolationAnimation.EaseInOutType.Quad, EndZoom);
		m_CameraAnimation.StartAnimation();
	}

	private void EndZoom(GameObject gameobject)
	{
		m_CameraAnimation = null;
		m_ContainerAnimation = null;

		// Final values are written directly, so the menu rests exactly at its initial layout.
		m_MainMenuContext.Container.transform.position = Vector3.zero;
		m_MainMenuContext.Container.transform.localScale = Vector3.one;

		CameraManager.Instance.MainCamera.transform.position = GameConstants.CAMERA_INITIAL_POSITION;
		CameraManager.Instance.MainCamera.orthographicSize = GameConstants.CAMERA_INITIAL_SIZE;

		m_IsDone = true;
	}
	#endregion
}
