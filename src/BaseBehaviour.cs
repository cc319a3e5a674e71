/// <summary>
/// Idle behaviour whose constructor loads the "Base" animation data as its idle animation.
/// </summary>
public class BaseBehaviour :IdleAnimationCharacterBehaviour{

   private const string BASE_STATE_ANIMATION ="Base";


   public BaseBehaviour()
    {
        m_IdleAnimationData = CharacterAnimationDataManager.Instance.GetAnimationData(BASE_STATE_ANIMATION);
    }
    
}
