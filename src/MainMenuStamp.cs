/*
 * Controls one location stamp for a character. Initialize asks the character progression manager
 * whether the location icon is visible and whether this stamp still owes its reward payoff.
 * StartPayoff plays that payoff: it shows the icon and animation and spawns a bat effect with
 * sounds beside it. Only a stamp for which Initialize returned non-null has a pending payoff.
 */
using UnityEngine;

public class MainMenuStamp : MonoBehaviour
{
	private const string PAYOFF_ANIMATION_PATH = "Animations/Bats/Bats";
	protected const string REVEAL_JINGLE_PATH = "Audio/Music/MHFF_JINGLE_GenericReveal";
	protected const string BATS_SFX_PATH = "MHFF_PO_GiftUnlocked";
	private const float PAYOFF_REVEAL_DESTROY_TIME = 1.5f;

	/// <summary>
	/// Added to the icon's world position, placing the effect one unit lower on z than the icon.
	/// </summary>
	private readonly Vector3 REVEAL_VFX_POSITION_OFFSET = new Vector3(0.0f, 0.0f, -1.0f);

	private GameEnums.eCharacter m_Character;
	private Animation m_PayoffVFX;

	#region Serialized Variables
	[Header("Assets")]
	[SerializeField]
	private BudgeSprite m_LocationIcon;
	[SerializeField]
	private Animation m_PayoffAnimation;
	#endregion

	public MainMenuStamp Initialize(GameEnums.eCharacter character, GameEnums.eLocation location)
	{
		bool stampNeedsPayoff = false;
		m_Character = character;

		// If the location is not completed, the icon is hidden. If it is completed and the reward
		// is pending here, the icon is hidden until StartPayoff shows it. If it is completed
		// otherwise, the icon is shown.
		if(CharacterProgressionManager.Instance.IsLocationCompletedForCharacter(m_Character, location))
		{
			if(CharacterProgressionManager.Instance.DoesCharacterHaveStampReward(m_Character) &&
				CharacterProgressionManager.Instance.StampPayoffLocationForCharacter(m_Character) == location)
			{
				m_LocationIcon.gameObject.SetActive(false);
				stampNeedsPayoff = true;
			}
			else
			{
				m_LocationIcon.gameObject.SetActive(true);
			}
		}
		else
		{
			m_LocationIcon.gameObject.SetActive(false);
		}


		// Returning this only when a payoff is pending lets the caller use a null check as the
		// test.
		return stampNeedsPayoff? this : null;
	}

	public void StartPayoff(Transform payoffParent)
	{
		// Progression is told about the payoff before any visuals start.
		CharacterProgressionManager.Instance.OnStampPayoffStarted(m_Character);

		m_LocationIcon.gameObject.SetActive(true);

		m_PayoffAnimation.Play();

		// bat payoff
		m_PayoffVFX = (Instantiate(Resources.Load(PAYOFF_ANIMATION_PATH)) as GameObject).GetComponent<Animation>();
		// The sounds and placement run only if the loaded prefab has an Animation; the icon
		// animation above plays either way.
		if(m_PayoffVFX != null)
		{
			AudioClip revealJingle = Resources.Load(REVEAL_JINGLE_PATH) as AudioClip;
			if(revealJingle != null)
			{
				AudioManager.Instance.PlaySFX(revealJingle);
			}

			AudioManager.Instance.PlaySFX(BATS_SFX_PATH, false);

			// attach bats to payoff parent
			m_PayoffVFX.transform.parent = payoffParent;
			m_PayoffVFX.transform.position = m_LocationIcon.transform.position + REVEAL_VFX_POSITION_OFFSET;

			m_PayoffVFX.Play();
		}
	}
}
