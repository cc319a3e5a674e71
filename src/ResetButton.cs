using UnityEngine;

public class ResetButton : UIButton
{
	[SerializeField, Header("Bouncy Scale")]
	private BouncyScale m_BouncyScale;


	/// <summary>
	/// Turns the on button.
	/// </summary>
	public void TurnOnButton()
	{
		// The scale is reset before the object is activated so the button does not show at full
		// size for a frame.
		m_BouncyScale.Initialize();
		gameObject.SetActive(true);
		m_BouncyScale.StartBounce();
	} 

	/// <summary>
	/// Turns the off button.
	/// </summary>
	public void TurnOffButton()
	{
		gameObject.SetActive(false);
	}
}
