/*
 * Wraps two BouncyScale components for an info panel, one used to bounce up and one to bounce
 * down. Initialize adds the given done callbacks to each and prepares only the up bounce; the down
 * bounce is re-prepared every time StartBounceDown runs. Callbacks are added with +=, so each
 * Initialize call stacks another subscription until it is removed through the matching Unregister
 * method.
 */
using UnityEngine;

public class MapInfoPanel : MonoBehaviour
{
    [SerializeField]
    [Header("Bouncy Scale")]
    private BouncyScale m_BounceUp;
    [SerializeField]
    private BouncyScale m_BounceDown;

    public void Initialize(BouncyScale.OnBounceDone onBounceUpDoneDelegate = null, BouncyScale.OnBounceDone OnBounceDownDoneDelegate = null)
    {
        m_BounceUp.OnBounceDoneDelegate += onBounceUpDoneDelegate;
        m_BounceDown.OnBounceDoneDelegate += OnBounceDownDoneDelegate;

        m_BounceUp.Initialize();
    }

    public void StartBounceUp()
    {
        m_BounceUp.StartBounce();
    }

    public void StartBounceDown()
    {
        m_BounceDown.Initialize();
        m_BounceDown.StartBounce();
    }

    public void UnregisterBounceUpDelegate(BouncyScale.OnBounceDone onBounceUpDelegate)
    {
        m_BounceUp.OnBounceDoneDelegate -= onBounceUpDelegate;
    }

    public void UnregisterBounceDownDelegate(BouncyScale.OnBounceDone onBounceDownDelegate)
    {
        m_BounceDown.OnBounceDoneDelegate -= onBounceDownDelegate;
    }
}
