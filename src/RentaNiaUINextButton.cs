using UnityEngine;

/// <summary>
/// Next button whose appearance is marked by a flash centred on it, rather than the pulse hint's
/// flash.
/// </summary>
public class RentaNiaUINextButton : UINextButton
{
	#region Fields
	[Header("Flash")]
	[SerializeField]
	protected Flash m_Flash;
	#endregion

	#region Custom animation
	public override void Show()
	{
		base.Show();

		if (m_Flash != null)
		{
			m_Flash.transform.position = new Vector3(transform.position.x, transform.position.y, m_Flash.transform.position.z);
			m_Flash.gameObject.SetActive(true);
			m_Flash.Play();
		}
	}

	public override void Hide()
	{
		if (m_Flash != null)
		{
			m_Flash.Stop();
		}

		base.Hide();
	}
	#endregion
}
