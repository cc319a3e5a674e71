/// <summary>
/// Chooses among three pose entries, "PhotoPose2-1" to "PhotoPose2-3", each time PlayBehaviour
/// runs. The base class then plays the chosen data as the idle animation.
/// </summary>
public class PhotoPoseBehaviour2 : IdleAnimationCharacterBehaviour
{
    private const string PHOTO_POSE_1 = "PhotoPose2-1";
    private const string PHOTO_POSE_2 = "PhotoPose2-2";
    private const string PHOTO_POSE_3 = "PhotoPose2-3" ;


    public override void PlayBehaviour()
    {
        // Selection happens before base.PlayBehaviour so that the fresh choice is the one played.
        FindIdleBehaviour();

        base.PlayBehaviour();
    }

    public void FindIdleBehaviour()
    {
        m_IdleAnimationData = CharacterAnimationDataManager.Instance.GetAnimationData(PHOTO_POSE_1);

        if (m_Character != null)
        {
            if (m_IdleAnimationData == null ||
                m_Character.AnimationController.CharacterAnimation.GetClip(m_IdleAnimationData.AnimationName) == null)
            {
                m_IdleAnimationData = CharacterAnimationDataManager.Instance.GetAnimationData(PHOTO_POSE_2);

                if (m_IdleAnimationData == null ||
                    m_Character.AnimationController.CharacterAnimation.GetClip(m_IdleAnimationData.AnimationName) == null)
                {
                    // The third entry is the last fallback and is not checked.
                    m_IdleAnimationData = CharacterAnimationDataManager.Instance.GetAnimationData(PHOTO_POSE_3);
                }
            }
        }
    }
}
