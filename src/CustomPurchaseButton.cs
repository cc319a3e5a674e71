using UnityEngine;

/// <summary>
/// Override to skip the PurchaseButton parent Start method
/// </summary>
public class CustomPurchaseButton : PurchaseButton
{
    /// <summary>
    /// Custom sprite
    /// </summary>
    [SerializeField]
    private BudgeSprite m_CustomSprite;

    /// <summary>
    /// Start
    /// </summary>
    protected override void Start()
    {
        // Points the shared sprite field at the inspector-assigned sprite before any switch call,
        // so the switches act on the custom sprite.
        m_Sprite = m_CustomSprite;

        // Picks the disabled or enabled sprite pair from m_IsEnabled once, at start.
        if (!m_IsEnabled)
        {
            SwitchSprite(m_ButtonDisableSpriteName);
            SwitchIconSprite(m_IconDisableSpriteName);
        }
        else
        {
            SwitchSprite(m_ButtonUpSpriteName);
            SwitchIconSprite(m_IconEnableSpriteName);
        }
    }
}
