/// <summary>
/// Idle behaviour that plays the "PhotoPose1-1" pose, or "PhotoPose1-2" when the first entry is
/// missing or the character lacks its clip.
/// </summary>
public class PhotoPoseBehaviour1 : IdleAnimationCharacterBehaviour
{
    private const string PHOTO_POSE_1 = "PhotoPose1-1";
    private const string PHOTO_POSE_2 = "PhotoPose1-2" ;


    public override void PlayBehaviour()
    {
        FindIdleBehaviour();

        base.PlayBehaviour();
    }


    public void FindIdleBehaviour()
    {
        m_IdleAnimationData = CharacterAnimationDataManager.Instance.GetAnimationData(PHOTO_POSE_1);

        // With no character bound, the first entry is kept without a check.
        if (m_Character != null)
        {
            if (m_IdleAnimationData == null ||
                m_Character.AnimationController.CharacterAnimation.GetClip(m_IdleAnimationData.AnimationName) == null)
            {
                // The second pose is used without checking its clip.
                m_IdleAnimationData = CharacterAnimationDataManager.Instance.GetAnimationData(PHOTO_POSE_2);
            }
        }
    }
}
