/*
 * Shows and hides a play button. TurnOnButton passes PLAY_BUTTON_INACTIVITY_TIME to StartPulse,
 * restarts the bounce, activates the object and plays the appear sound. TurnOffButton stops the
 * pulse and deactivates the object.
 */
using UnityEngine;

public class PlayButton : UIButton
{
	private const float PLAY_BUTTON_INACTIVITY_TIME = 3.5f;
	[SerializeField, Header("Bouncy Scale")]
	private BouncyScale m_BouncyScale;
	[SerializeField, Header("Pulse")]
	private PulseObject m_PulseObject;
	[SerializeField, Header("SFX")]
	private AudioClip   m_AppearSFX;

	/// <summary>
	/// Turns the on button.
	/// </summary>
	public void TurnOnButton()
	{
		m_PulseObject.StartPulse(PLAY_BUTTON_INACTIVITY_TIME);
		m_BouncyScale.Initialize();
		m_BouncyScale.StartBounce();
		gameObject.SetActive(true);

		AudioManager.Instance.PlaySFX(m_AppearSFX);
	} 

	/// <summary>
	/// Turns the off button.
	/// </summary>
	public void TurnOffButton()
	{
		m_PulseObject.StopPulse(true);
		gameObject.SetActive(false);
	}
}
