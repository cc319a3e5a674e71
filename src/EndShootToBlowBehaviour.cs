/// <summary>
/// Finite behaviour that runs the base setup, replaces the character's idle behaviour with a new
/// IdleBehaviour attached to it and searched for a usable clip, then plays "EndShootToBlow".
/// </summary>
public class EndShootToBlowBehaviour : FiniteAnimationCharacterBehaviour 
{
	private const string END_SHOOT_TO_BLOW_ANIMATION = "EndShootToBlow" ;
	
	public override void PlayBehaviour()
	{
		base.PlayBehaviour() ;
		
        m_Character.IdleBehaviour = new IdleBehaviour ();
        m_Character.IdleBehaviour.Character = m_Character;
        (m_Character.IdleBehaviour as IdleBehaviour).FindIdleBehaviour();
		PlayAnimation (END_SHOOT_TO_BLOW_ANIMATION) ;
	}
}
