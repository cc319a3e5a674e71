/// <summary>
/// Plays a reward animation, preferring "RewardReceived" and falling back to "RewardReceived2" when
/// only that clip exists on the character. Afterwards it leaves the character on a new
/// IdleBehaviour attached to it and searched for a usable clip.
/// </summary>
public class RewardReceivedBehaviour : FiniteAnimationCharacterBehaviour 
{
	private const string REWARD_RECEIEVED_ANIMATION = "RewardReceived";
    private const string REWARD_RECEIEVED_ANIMATION2 = "RewardReceived2";

    /// <summary>
    /// This default name is played when no character is bound or neither clip exists.
    /// </summary>
    private string m_AnimationName = REWARD_RECEIEVED_ANIMATION;
	
	public override void PlayBehaviour()
	{
		base.PlayBehaviour() ;

        // Runs after the base setup, so the chosen name is ready before PlayAnimation.
        FindRewardReceivedBehaviour();

        m_Character.IdleBehaviour = new IdleBehaviour ();
        m_Character.IdleBehaviour.Character = m_Character;
        (m_Character.IdleBehaviour as IdleBehaviour).FindIdleBehaviour();
		PlayAnimation (m_AnimationName) ;
	}

    public void FindRewardReceivedBehaviour()
    {
        // Both entries are fetched up front. Their AnimationName drives the clip check, while the
        // key constant is what gets stored and played.
        CharacterAnimationData animationDataBase1 = CharacterAnimationDataManager.Instance.GetAnimationData(REWARD_RECEIEVED_ANIMATION);
        CharacterAnimationData animationDataBase2 = CharacterAnimationDataManager.Instance.GetAnimationData(REWARD_RECEIEVED_ANIMATION2);

        if (m_Character != null)
        {
            // The first entry wins even when the second clip also exists.
            if (m_Character.AnimationController.CharacterAnimation.GetClip(animationDataBase1.AnimationName) != null)
            {
                m_AnimationName =  REWARD_RECEIEVED_ANIMATION;
            }
            else if (m_Character.AnimationController.CharacterAnimation.GetClip(animationDataBase2.AnimationName) != null)
            {
                m_AnimationName = REWARD_RECEIEVED_ANIMATION2;
            }
        }
    }
}
