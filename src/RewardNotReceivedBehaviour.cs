/// <summary>
/// Installs a RewardNotReceivedIdleBehaviour as the character's idle behaviour, then plays the
/// "RewardNotReceived" animation.
/// </summary>
public class RewardNotReceivedBehaviour : FiniteAnimationCharacterBehaviour 
{
	private const string REWARD_NOT_RECEIEVED_ANIMATION = "RewardNotReceived";
	
	public override void PlayBehaviour()
	{
		base.PlayBehaviour() ;
		
        m_Character.IdleBehaviour = new RewardNotReceivedIdleBehaviour();
		PlayAnimation (REWARD_NOT_RECEIEVED_ANIMATION) ;
	}
}
