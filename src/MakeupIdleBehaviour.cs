/// <summary>
/// Idle behaviour for the makeup state that tries "MakeupIdle" through "MakeupIdle4" in order. It
/// keeps the first entry that exists and whose clip the character has, and the base class then
/// plays that data.
/// </summary>
public class MakeupIdleBehaviour : IdleAnimationCharacterBehaviour
{
	private const string IDLE_STATE_ANIMATION = "MakeupIdle" ;
    private const string IDLE_STATE_ANIMATION2 = "MakeupIdle2" ;
    private const string IDLE_STATE_ANIMATION3 = "MakeupIdle3";
    private const string IDLE_STATE_ANIMATION4 = "MakeupIdle4" ;

    public MakeupIdleBehaviour()
    {
        // Runs at construction so the data is set before PlayBehaviour. If m_Character is null at
        // that point, the first entry is kept without any check.
        FindIdleBehaviour();
    }
    
    public override void PlayBehaviour()
    {
               
        // Repeated here so the clip checks run once a character is attached.
        FindIdleBehaviour();

        base.PlayBehaviour() ;
    }

    public void FindIdleBehaviour()
    {
        m_IdleAnimationData = CharacterAnimationDataManager.Instance.GetAnimationData(IDLE_STATE_ANIMATION);

        if (m_Character != null)
        {
            if (m_IdleAnimationData == null ||
                m_Character.AnimationController.CharacterAnimation.GetClip(m_IdleAnimationData.AnimationName) == null)
            {
                m_IdleAnimationData = CharacterAnimationDataManager.Instance.GetAnimationData(IDLE_STATE_ANIMATION2);

                if (m_IdleAnimationData == null ||
                    m_Character.AnimationController.CharacterAnimation.GetClip(m_IdleAnimationData.AnimationName) == null)
                {
                    m_IdleAnimationData = CharacterAnimationDataManager.Instance.GetAnimationData(IDLE_STATE_ANIMATION3);

                    if (m_IdleAnimationData == null ||
                        m_Character.AnimationController.CharacterAnimation.GetClip(m_IdleAnimationData.AnimationName) == null)
                    {
                        // The fourth entry is taken without a check and may be null.
                        m_IdleAnimationData = CharacterAnimationDataManager.Instance.GetAnimationData(IDLE_STATE_ANIMATION4);
                    }
                }
            }
        }
    }
}
