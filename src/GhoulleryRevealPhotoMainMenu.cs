/*
 * A main-menu variant whose reveal tweens from the current transform toward m_RevealPosition and
 * the reveal scale. The start values are captured at Awake or by UpdateInitValues and are restored
 * by ResetTransform.
 */
using UnityEngine;

public class GhoulleryRevealPhotoMainMenu : GhoulleryRevealPhoto
{
    // Initialize
    protected override void Awake()
    {
        base.Awake();

        UpdateInitValues();
    }

    // Update init path to fit potentially changing camera
    public void UpdateInitValues()
    {
        m_InitPosition = transform.position;
        m_InitLocalScale = transform.localScale;
    }

    // Hide
    public void ResetTransform()
    {
        transform.position = m_InitPosition;
        transform.localScale = m_InitLocalScale;
    }

    // Slightly different reveal on main menu
    protected override void StartRevealing()
    {
        Vector3 revealScale = m_RevealScale;

        // Relative scale multiplies the stored start scale, not the current one.
        if (!m_AbsoluteScale)
        {
            revealScale = Vector3.Scale(m_InitLocalScale, m_RevealScale);
        }

        AddToPhotoSlot(m_RevealPosition, revealScale);
    }
}
