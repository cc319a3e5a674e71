using UnityEngine;
using TelraTia.Extensions;

/// <summary>
/// <para>The MapLocationReward class is responsible for showing the location specific reward below the corresponding MapLocation.</para>
/// <para>If the Initialize() function detects that the reward has not yet been played in an animation, it won't reveal the location's 
/// reward until the Map has finished showing the location, its rewards, and travel lines necessary for a location that needs its reward revealed.</para>
/// </summary>
public class MapLocationReward : MonoBehaviour
{	
	private const string REVEAL_VFX_PATH = "Animations/Bats/Bats";
	protected const string REVEAL_JINGLE_PATH = "Audio/Music/MHFF_JINGLE_GenericReveal";
	protected const string BATS_SFX_PATH = "MHFF_PO_GiftUnlocked";
	private const float ITEM_REVEAL_DELAY = 0.25f;

	private const string FACE_ICON_NAME = "Face-Icon";
	private const string HAIR_ICON_NAME = "Hair-Icon";
	private const string TOP_ICON_NAME = "Shirt-icon";
	private const string BOTTOM_ICON_NAME = "Pants-Icon";
	private const string SHOE_ICON_NAME = "Shoe-Icon";
    private const string ACCESSORY_ICON_NAME = "Bag-Icon";
	private const string END_REWARD_ICON_NAME = "SkulletIcon";

	private readonly Vector3 REVEAL_VFX_POSITION_OFFSET = new Vector3(-25.5f, 35.1f, -5f);

	private string m_RewardName;
	private bool m_HasReward;
	
	[SerializeField, Header("Sprite")]
	private BudgeSprite m_IconSprite;

	[SerializeField, Header("Bouncy Scale")]
	private BouncyScale m_BouncyScale;

	private Timer m_RevealStampIconTimer = new Timer(0f);

	public void Update()
	{
		if (PauseManager.Instance.IsPaused)
		{
			return;
		}

		if(m_RevealStampIconTimer != null)
		{
			m_RevealStampIconTimer.Update();
		}
	}

	/// <summary>
	/// Initialize the specified character, location and index.
	/// </summary>
	/// <param name="character">Character.</param>
	/// <param name="location">Location.</param>
	/// <param name="index">Index.</param>
	/// <returns>True if the reward for the location is unlocked but not yet shown</returns>
	public bool Initialize(GameEnums.eCharacter character, GameEnums.eLocation location, int index)
	{
		// Reset on every call, so reinitialising the same reward clears any reveal still pending.
		m_HasReward = false;
		m_RewardName = CharacterProgressionManager.Instance.FindRewardNameForVenueSelectionScreen(character, location, index);
		if(AchievementManager.Instance.IsRewardEarned(m_RewardName))
		{
			string iconName = FindIconNameForReward(m_RewardName, character);
			if(!string.IsNullOrEmpty(iconName))
			{
				m_IconSprite.SwitchSprite(iconName);
			}

			// An earned reward still waiting for its reveal stays hidden until
			// TryShowMapStampReward plays the bats effect and the timer turns it on.
			if(CharacterProgressionManager.Instance.ShouldRevealNewMapStampReward(character, m_RewardName))
			{
				m_IconSprite.gameObject.SetActive(false);
				m_HasReward = true;
			} 
			else
			{
				m_IconSprite.gameObject.SetActive(true);
			}
		} 
		else
		{
			m_IconSprite.gameObject.SetActive(false);
		}

		return m_HasReward;
	}

	/// <summary>
	/// Tries to play the VFX for the map stamp reward
	/// </summary>
	/// <param name="character">Character.</param>
	/// <param name="revealParent">Parent transform for the reveal VFX.</param>
	public bool TryShowMapStampReward(GameEnums.eCharacter character, Transform revealParent)
	{
		if(m_HasReward)
		{
			// Cleared before anything else so a reward is revealed only once, even if the effect
			// fails to load.
			m_HasReward = false;
			Animation rewardsVFX = (Object.Instantiate(Resources.Load(REVEAL_VFX_PATH)) as GameObject).GetComponent<Animation>();
			if(rewardsVFX != null)
			{
				// Don't want to play VO everytime when "Similar" rewards are awarded
				if(CharacterProgressionManager.Instance.NumberOfRewardsEarnedForCharacter(character) % CharacterProgressionManager.NUMBER_OF_REWARDS_PER_LOCATION != 0)
				{
					VOController.Instance.PlayRandomVO(VOConstants.MAINMENU_MAP_UNLOCK_ITEM_ALL, false, true);
				}
				CharacterProgressionManager.Instance.OnMapStampPayoffStarted(character);

			    AudioClip revealJingle = Resources.Load(REVEAL_JINGLE_PATH) as AudioClip;
                if(revealJingle != null)
                {
                    AudioManager.Instance.PlaySFX(revealJingle);
                }

                AudioManager.Instance.PlaySFX(BATS_SFX_PATH);

				rewardsVFX.transform.parent = revealParent;
				// The effect is parented to the location but placed from this reward's world
				// position plus a fixed offset.
				rewardsVFX.transform.position = transform.position + REVEAL_VFX_POSITION_OFFSET;
				rewardsVFX.gameObject.SetActive(true);
				rewardsVFX.Play();
				m_RevealStampIconTimer.m_OnDone = EnableStampAfterVFX;
				m_RevealStampIconTimer.Start(ITEM_REVEAL_DELAY);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Enables the stamp after the VFX
	/// </summary>
	private void EnableStampAfterVFX()
	{
		m_BouncyScale.Initialize();
		m_IconSprite.gameObject.SetActive(true);
		m_BouncyScale.StartBounce();
	}

	/// <summary>
	/// Finds the name of the icon used by the reward.
	/// </summary>
	/// <returns>The icon name for reward.</returns>
	/// <param name="rewardName">Reward name.</param>
	/// <param name="character">The character.</param>
	private string FindIconNameForReward(string rewardName, GameEnums.eCharacter character)
	{
		// Matching uses the first keyword found in this order, so a name holding both "face" and
		// "hair" gets the face icon, and "acc" matches any name containing those letters.
		string rewardNameLowerCase = rewardName.ToLower();
		if(rewardNameLowerCase.Contains("face"))
		{
			return FACE_ICON_NAME;
		}
		else if(rewardNameLowerCase.Contains("hair"))
		{
			return HAIR_ICON_NAME;
		} 
		else if(rewardNameLowerCase.Contains("shirt")) 
		{
			return TOP_ICON_NAME;
		}
		else if(rewardNameLowerCase.Contains("skirt")) 
		{
			return BOTTOM_ICON_NAME;
		}
		else if(rewardNameLowerCase.Contains("shoe")) 
		{
			return SHOE_ICON_NAME;
		}
        else if (rewardNameLowerCase.Contains("acc"))
        {
            return ACCESSORY_ICON_NAME;
        }
		else if(rewardNameLowerCase.Contains("skullet")) 
		{
			return character.ToString().EnumToAssetName() + END_REWARD_ICON_NAME;
		}

		// An unmatched name yields an empty string, and the caller then keeps the sprite it
		// already had.
		return string.Empty;
	}
}
