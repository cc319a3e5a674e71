using UnityEngine;

public class CustomFAQTabView : FAQTabView
{
    /// <summary>
    /// Constructor
    /// </summary>
    public CustomFAQTabView()
    {
    }

    /// <summary>
    /// Notify changed
    /// </summary>
    /// <param name="subject">Subject changed</param>
    /// <param name="args">Extra arguments</param>
    public override void OnNotify(ISubject subject, object args)
    {
        // Only forwards to the base handler, so notifications behave exactly as in FAQTabView.
        base.OnNotify(subject, args);
    }
}
