/// <summary>
/// Idle behaviour that picks its idle animation data from the "Idle", "Idle2" and "Idle3" entries
/// each time it plays. It moves to the next entry when the current one is missing or the character
/// has no clip by its AnimationName.
/// </summary>
public class IdleBehaviour : IdleAnimationCharacterBehaviour
{
	private const string IDLE_STATE_ANIMATION = "Idle"  ;
    private const string IDLE_STATE_ANIMATION2 = "Idle2";
    private const string IDLE_STATE_ANIMATION3 = "Idle3";


    public override void PlayBehaviour()
    {        
          // The choice is made first so that the base playback uses the current pick.
          FindIdleBehaviour();

        base.PlayBehaviour();
    }

    public void FindIdleBehaviour()
    {
        m_IdleAnimationData = CharacterAnimationDataManager.Instance.GetAnimationData(IDLE_STATE_ANIMATION);

        // With no character bound, no clip can be checked, so the "Idle" entry is kept even if it
        // is null.
        if (m_Character != null)
        {
            if (m_IdleAnimationData == null ||
                m_Character.AnimationController.CharacterAnimation.GetClip(m_IdleAnimationData.AnimationName) == null)
            {
                m_IdleAnimationData = CharacterAnimationDataManager.Instance.GetAnimationData(IDLE_STATE_ANIMATION2);

                if (m_IdleAnimationData == null ||
                    m_Character.AnimationController.CharacterAnimation.GetClip(m_IdleAnimationData.AnimationName) == null)
                {
                    // This is the last resort and is taken without checking its clip.
                    m_IdleAnimationData = CharacterAnimationDataManager.Instance.GetAnimationData(IDLE_STATE_ANIMATION3);
                }
            }
        }
    }
}
