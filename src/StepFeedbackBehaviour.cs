/// <summary>
/// Plays "ItemRevealed", or "ItemRevealed2" when only that clip exists on the character. It also
/// resets the character's idle behaviour to a newly searched IdleBehaviour.
/// </summary>
public class StepFeedbackBehaviour : FiniteAnimationCharacterBehaviour 
{
	private const string ANIMATION_NAME = "ItemRevealed";
    private const string ANIMATION_NAME2 = "ItemRevealed2";

    /// <summary>
    /// Stays "ItemRevealed" if no character is bound or neither clip is found.
    /// </summary>
    private string m_AnimationName = ANIMATION_NAME;
	
	public override void PlayBehaviour()
	{
		base.PlayBehaviour() ;

        FindStepFeedbackBehaviour();

        // The new idle is attached to this character before its clip search runs.
        m_Character.IdleBehaviour = new IdleBehaviour ();
        m_Character.IdleBehaviour.Character = m_Character;
        (m_Character.IdleBehaviour as IdleBehaviour).FindIdleBehaviour();
		
		PlayAnimation (m_AnimationName) ;
	}

    public void FindStepFeedbackBehaviour()
    {
        CharacterAnimationData animationDataBase1 = CharacterAnimationDataManager.Instance.GetAnimationData(ANIMATION_NAME);
        CharacterAnimationData animationDataBase2 = CharacterAnimationDataManager.Instance.GetAnimationData(ANIMATION_NAME2);

        if (m_Character != null)
        {
            // A clip for the first name wins even if the second also exists.
            if (m_Character.AnimationController.CharacterAnimation.GetClip(animationDataBase1.AnimationName) != null)
            {
                m_AnimationName = ANIMATION_NAME;
            }
            else if (m_Character.AnimationController.CharacterAnimation.GetClip(animationDataBase2.AnimationName) != null)
            {
                m_AnimationName = ANIMATION_NAME2;
            }
        }
    }
}
