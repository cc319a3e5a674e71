/// <summary>
/// Picks one of four poses, "PhotoPose4-1" to "PhotoPose4-4", before base playback. Every entry but
/// the last must exist and have a matching clip on the character to be kept.
/// </summary>
public class PhotoPoseBehaviour4 : IdleAnimationCharacterBehaviour
{
    private const string PHOTO_POSE_1 = "PhotoPose4-1";
    private const string PHOTO_POSE_2 = "PhotoPose4-2";
    private const string PHOTO_POSE_3 = "PhotoPose4-3";
    private const string PHOTO_POSE_4 = "PhotoPose4-4" ;


    public override void PlayBehaviour()
    {
        // Redone on each play, since the character's clip set decides the result.
        FindIdleBehaviour();

        base.PlayBehaviour();
    }


    public void FindIdleBehaviour()
    {
        m_IdleAnimationData = CharacterAnimationDataManager.Instance.GetAnimationData(PHOTO_POSE_1);

        // Without a character, the first pose data is used even if it is null.
        if (m_Character != null)
        {
            if (m_IdleAnimationData == null ||
                m_Character.AnimationController.CharacterAnimation.GetClip(m_IdleAnimationData.AnimationName) == null)
            {
                m_IdleAnimationData = CharacterAnimationDataManager.Instance.GetAnimationData(PHOTO_POSE_2);

                if (m_IdleAnimationData == null ||
                    m_Character.AnimationController.CharacterAnimation.GetClip(m_IdleAnimationData.AnimationName) == null)
                {
                    m_IdleAnimationData = CharacterAnimationDataManager.Instance.GetAnimationData(PHOTO_POSE_3);

                    if (m_IdleAnimationData == null ||
                        m_Character.AnimationController.CharacterAnimation.GetClip(m_IdleAnimationData.AnimationName) == null)
                    {
                        // Example: if only the clip for 4-3 exists, 4-1 and 4-2 fail and 4-3 is
                        // kept. This line is reached only when 4-3 fails too.
                        m_IdleAnimationData = CharacterAnimationDataManager.Instance.GetAnimationData(PHOTO_POSE_4);
                    }
                }
            }
        }
    }
}
