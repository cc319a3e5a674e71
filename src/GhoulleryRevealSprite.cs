using UnityEngine;

public class GhoulleryRevealSprite : GhoulleryReveal
{
    // Cached
    private BudgeSprite m_Sprite = null;

    // Initialize
    protected override void Awake()
    {
        base.Awake();

        m_Sprite = GetComponent<BudgeSprite>();
        if (m_Sprite == null)
        {
            Debug.LogError("GhoulleryRevealSprite requires a Budgesprite component.");
        }
    }

    // Override hiding
    protected override void StartHiding()
    {
        // Hiding only sets alpha to zero; the object stays active and no timer or animation runs.
        m_Sprite.Alpha = 0.0f;
    }

    // Override revealing
    protected override void StartRevealing()
    {
        // Hiding only set alpha to zero, so revealing sets it back before the clip or the activation.
        m_Sprite.Alpha = 1.0f;
        base.StartRevealing();
    }
}
