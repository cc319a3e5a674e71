/// <summary>
/// Finite behaviour that plays the "Shoot" animation after the base class setup.
/// </summary>
public class ShootBehaviour : FiniteAnimationCharacterBehaviour 
{
	private const string SHOOT_ANIMATION = "Shoot"  ;

	
	public override void PlayBehaviour() 
	{
        base.PlayBehaviour();

		PlayAnimation( SHOOT_ANIMATION );
	}	
}
