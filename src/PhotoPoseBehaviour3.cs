/// <summary>
/// Follows the same selection as the other photo poses, over "PhotoPose3-1", "PhotoPose3-2" and
/// "PhotoPose3-3". The first entry that exists and has a clip on the character wins.
/// </summary>
public class PhotoPoseBehaviour3 : IdleAnimationCharacterBehaviour
{
    private const string PHOTO_POSE_1 = "PhotoPose3-1";
    private const string PHOTO_POSE_2 = "PhotoPose3-2";
    private const string PHOTO_POSE_3 = "PhotoPose3-3" ;


    public override void PlayBehaviour()
    {
        FindIdleBehaviour();

        base.PlayBehaviour();
    }

    public void FindIdleBehaviour()
    {
        m_IdleAnimationData = CharacterAnimationDataManager.Instance.GetAnimationData(PHOTO_POSE_1);

        if (m_Character != null)
        {
            // An entry counts as unusable if the manager returns null or the character's animation
            // has no clip under its AnimationName.
            if (m_IdleAnimationData == null ||
                m_Character.AnimationController.CharacterAnimation.GetClip(m_IdleAnimationData.AnimationName) == null)
            {
                m_IdleAnimationData = CharacterAnimationDataManager.Instance.GetAnimationData(PHOTO_POSE_2);

                if (m_IdleAnimationData == null ||
                    m_Character.AnimationController.CharacterAnimation.GetClip(m_IdleAnimationData.AnimationName) == null)
                {
                    // Taken as it is, so it may be null.
                    m_IdleAnimationData = CharacterAnimationDataManager.Instance.GetAnimationData(PHOTO_POSE_3);
                }
            }
        }
    }
}
