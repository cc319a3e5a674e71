/// <summary>
/// Starts the shoot-to-blow sequence by installing ShootToBlowIdleBehaviour as the character's
/// idle, then playing "StartShootToBlow".
/// </summary>
public class StartShootToBlowBehaviour : FiniteAnimationCharacterBehaviour 
{
	private const string START_SHOOT_TO_BLOW_ANIMATION = "StartShootToBlow" ;
	
	public override void PlayBehaviour()
	{
		base.PlayBehaviour() ;
		
        m_Character.IdleBehaviour = new ShootToBlowIdleBehaviour();
		PlayAnimation (START_SHOOT_TO_BLOW_ANIMATION) ;
	}
}
