/*
 * Spawns an aim assist object under the arm pivot: the long prefab on the first play, the short
 * one on the second play or when a configuration flag asks to always show it, and none otherwise.
 * Initialize leaves it hidden; ToggleOn and ToggleOff show and hide it, while Detach and Attach
 * take it off the pivot during a shot and put it back afterwards. The toggle and attach methods do
 * nothing when no assist was spawned.
 */
using UnityEngine;

public class ShootToBlowAimAssistSpawner : MonoBehaviour
{
    private Transform m_AimAssist;

    private Transform m_PivotTransform;

    private string LONG_AIM_ASSIST_PATH = "Prefabs/GameScene/ShootToBlow/LongAimAssist";

    private string SHORT_AIM_ASSIST_PATH = "Prefabs/GameScene/ShootToBlow/ShortAimAssist";

    /// <summary>
    /// Offset of 0.1 on local z, applied at spawn and again by Attach.
    /// </summary>
    private static readonly Vector3 AIM_ASSIST_LOCAL_POSITION = new Vector3(0, 0, 0.1f);

    private string ALWAYS_SHOW_ASSIST_KEY = "ShootToBlow_AlwaysShowAssist";

    public void Initialize(Transform pivotTransform)
    {
        if(pivotTransform != null)
        {
            this.m_PivotTransform = pivotTransform;
            int playedCount = GenericFunctions.GetPlayedCountForActivity(GameEnums.eActivities.SHOOT_TO_BLOW);

            Transform assistToSpawn = null;

            // Played count 0 gets the long assist, count 1 the short one; later plays get the
            // short one only if the flag is set.
            if(playedCount == 0)
            {
                assistToSpawn = Resources.Load<Transform>(LONG_AIM_ASSIST_PATH);
            }
            else if (playedCount == 1 || ConfigurationManager.Instance.GetBoolValue(ALWAYS_SHOW_ASSIST_KEY, false))
            {
                assistToSpawn = Resources.Load<Transform>(SHORT_AIM_ASSIST_PATH);
            }

            if(assistToSpawn != null)
            {
                this.m_AimAssist = Transform.Instantiate(assistToSpawn);
                this.m_AimAssist.parent = this.m_PivotTransform;
                this.m_AimAssist.localPosition = AIM_ASSIST_LOCAL_POSITION;
                this.m_AimAssist.localRotation = Quaternion.identity;
            }
        }

        // Runs even when pivotTransform is null, so the assist starts hidden until ToggleOn.
        this.ToggleOff();
    }

    public void ToggleOff()
    {
        if (this.m_AimAssist != null && this.m_AimAssist.gameObject.activeSelf)
        {
            this.m_AimAssist.gameObject.SetActive(false);
        }
    }

    public void ToggleOn()
    {
        if(this.m_AimAssist != null && !this.m_AimAssist.gameObject.activeSelf)
        {
            this.m_AimAssist.gameObject.SetActive(true);
        }
    }

    public void Detach()
    {
        if(this.m_AimAssist != null && this.m_PivotTransform != null)
        {
            // Reparenting to the spawner keeps the current world pose, so the assist stops
            // following the arm.
            this.m_AimAssist.parent = this.transform;
        }
    }

    public void Attach()
    {
        if(this.m_AimAssist != null && this.m_PivotTransform != null)
        {
            this.m_AimAssist.parent = this.m_PivotTransform;
            this.m_AimAssist.localPosition = AIM_ASSIST_LOCAL_POSITION;
            this.m_AimAssist.localRotation = Quaternion.identity;
        }
    }
}
