/// <summary>
/// Subclass of IdleBehaviour whose constructor presets its idle data to the "LoseIdle" entry.
/// </summary>
public class RewardNotReceivedIdleBehaviour : IdleBehaviour
{
	private const string IDLE_STATE_ANIMATION = "LoseIdle"  ;

    public RewardNotReceivedIdleBehaviour()
    {
        m_IdleAnimationData = CharacterAnimationDataManager.Instance.GetAnimationData(IDLE_STATE_ANIMATION);
    }
}
