/// <summary>
/// Idle behaviour whose data is fixed at construction to the "ShootToBlowIdle" entry, with no
/// fallback.
/// </summary>
public class ShootToBlowIdleBehaviour : IdleAnimationCharacterBehaviour
{
	private const string IDLE_STATE_ANIMATION = "ShootToBlowIdle"  ;

    public ShootToBlowIdleBehaviour()
    {
        m_IdleAnimationData = CharacterAnimationDataManager.Instance.GetAnimationData(IDLE_STATE_ANIMATION);
    }
}
