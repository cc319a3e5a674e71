/*
 * Places and reskins one skullet sprite for the mentor given to Initialize, then activates it.
 * Hide deactivates it again.
 */
using UnityEngine;

public class MentorSkullet : MonoBehaviour {
	
	//
	// Mentor Specific Settings
	//
	
	private const string BLOODGOOD_SKULLET_NAME = "Skullette_Bloodgood";
	private const string CLEO_SKULLET_NAME = "Skullette_Cleo";
	private const string GHOSTIER_SKULLET_NAME = "Skullette_Conan";

	//---------------//
	// Private Fields /
	//---------------//

	[SerializeField]
	[Header("Skullet Sprite")]
	private BudgeSprite m_Sprite;
	
	//----------------//
	// Public Methods /
	//----------------//
	
	public void Initialize(GameEnums.eMentor mentor)
	{
		// Each listed mentor gets a fixed local x and y while z is kept. A mentor not listed here
		// leaves the position and sprite unchanged, but the object is still activated below.
		switch(mentor)
		{
		case GameEnums.eMentor.HEADMISTRESS_BLOODGOOD:
			transform.localPosition = new Vector3(1.0f, 6.0f, transform.localPosition.z);
			m_Sprite.SwitchSprite(BLOODGOOD_SKULLET_NAME);
			break;
		case GameEnums.eMentor.CLEO_DE_NILE:
			transform.localPosition = new Vector3(-9.0f, 0.0f, transform.localPosition.z);
			m_Sprite.SwitchSprite(CLEO_SKULLET_NAME);
			break;
		case GameEnums.eMentor.MOANATELLA_GHOSTIER:
			transform.localPosition = new Vector3(1.0f, 10.0f, transform.localPosition.z);
			m_Sprite.SwitchSprite(GHOSTIER_SKULLET_NAME);
			break;
		}
		
		gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
