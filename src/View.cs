using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every screen and popup FlowManager opens. Its life cycle, as FlowManager drives it:
/// OnViewLoaded(parameters), then StartOpeningSequence, which ends in OnViewOpened; a popup opened
/// over it calls StartFocusLosingSequence, and when the popup closes GainFocus(parameters) runs
/// OnFocusGain; leaving it calls CloseView(parameters), then StartClosingSequence, which ends in
/// OnViewClosed, after which FlowManager destroys the view.
/// Subclasses that animate override the sequences and call the base one once their animation ends.
/// </summary>
public class View : SubjectObserver
{
    #region Fields
    /// <summary>
    /// The parameters of the last OnViewLoaded or GainFocus, with "FROM" holding the key of the
    /// view that was left. CloseView adds its parameters here, and FlowManager hands a closing
    /// popup's parameters to the view under it.
    /// </summary>
    protected Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

    private bool m_IsOpened = false;
    private bool m_IsClosing = false;
    private bool m_IsClosed = false;
    private bool m_HasFocus = false;
    #endregion

    #region Properties
    public Dictionary<string, object> Parameters
    {
        get { return m_Parameters; }
    }

    /// <summary>
    /// True once the opening sequence ended, until the view starts closing.
    /// </summary>
    public bool IsOpened
    {
        get { return m_IsOpened && !m_IsClosing; }
    }

    /// <summary>
    /// True from CloseView (or a closing sequence started directly) on.
    /// </summary>
    public bool IsClosing
    {
        get { return m_IsClosing; }
    }

    /// <summary>
    /// True while the view is opened and no popup is over it.
    /// </summary>
    public bool HasFocus
    {
        get { return m_HasFocus; }
    }
    #endregion

    #region Unity Calls
    protected virtual void Awake()
    {
    }
    #endregion

    #region Life Cycle
    /// <summary>
    /// Called by FlowManager right after the view is created, before it opens.
    /// </summary>
    /// <param name="parameters">The action's parameters, with "FROM" set to the key of the view left</param>
    public virtual void OnViewLoaded(Dictionary<string, object> parameters)
    {
        m_Parameters = parameters != null ? parameters : new Dictionary<string, object>();
    }

    /// <summary>
    /// Opens the view. The base sequence ends the opening at once; an override that animates calls
    /// it when its animation is done.
    /// </summary>
    protected virtual void StartOpeningSequence()
    {
        // A view closed while it was loading does not open anymore.
        if (m_IsClosing || m_IsClosed || m_IsOpened)
        {
            return;
        }

        m_IsOpened = true;
        m_HasFocus = true;
        // FlowManager is told first, so OnViewOpened may trigger the next action.
        FlowManager.Instance.OnViewOpenedByView(this);
        OnViewOpened();
    }

    /// <summary>
    /// Called by FlowManager once the view is loaded: starts the opening sequence.
    /// </summary>
    public void Open()
    {
        StartOpeningSequence();
    }

    /// <summary>
    /// Called once the view is opened.
    /// </summary>
    protected virtual void OnViewOpened()
    {
    }

    /// <summary>
    /// Called by FlowManager when a popup opens over this view: starts the focus losing sequence.
    /// </summary>
    public void LoseFocus()
    {
        StartFocusLosingSequence();
    }

    /// <summary>
    /// Called when a popup opens over this view.
    /// </summary>
    protected virtual void StartFocusLosingSequence()
    {
        m_HasFocus = false;
    }

    /// <summary>
    /// Called by FlowManager when the popup over this view closed: the parameters replace
    /// m_Parameters, then OnFocusGain runs.
    /// </summary>
    /// <param name="parameters">The closed popup's parameters, with "FROM" set to its key</param>
    public virtual void GainFocus(Dictionary<string, object> parameters)
    {
        m_Parameters = parameters != null ? parameters : new Dictionary<string, object>();
        m_HasFocus = true;
        OnFocusGain();
    }

    /// <summary>
    /// Called when the view gets the focus back from a popup.
    /// </summary>
    protected virtual void OnFocusGain()
    {
    }

    /// <summary>
    /// Called by FlowManager to leave the view: the parameters are added to m_Parameters, then the
    /// closing sequence starts.
    /// </summary>
    public virtual void CloseView(Dictionary<string, object> parameters)
    {
        if (m_IsClosing)
        {
            return;
        }

        if (parameters != null)
        {
            foreach (KeyValuePair<string, object> parameter in parameters)
            {
                m_Parameters[parameter.Key] = parameter.Value;
            }
        }

        m_IsClosing = true;
        m_HasFocus = false;
        StartClosingSequence();
    }

    /// <summary>
    /// Closes the view. The base sequence ends the closing at once; an override that animates calls
    /// it when its animation is done.
    /// </summary>
    protected virtual void StartClosingSequence()
    {
        if (m_IsClosed)
        {
            return;
        }

        m_IsClosing = true;
        m_IsClosed = true;
        m_HasFocus = false;
        OnViewClosed();
        // FlowManager destroys the view and goes on with the transition.
        FlowManager.Instance.OnViewClosedByView(this);
    }

    /// <summary>
    /// Called once the view is closed, before it is destroyed.
    /// </summary>
    protected virtual void OnViewClosed()
    {
    }
    #endregion

    #region Observer
    /// <summary>
    /// A fired button of the view's subjects whose m_ActionKey is an action of the current node
    /// triggers that action, with the view's parameters, while the view has the focus. Other keys
    /// are left to the view.
    /// </summary>
    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);

        UIButton button = subject as UIButton;
        if (button != null && button.IsFired(subject, args) && m_HasFocus && !string.IsNullOrEmpty(button.m_ActionKey)
            && FlowManager.Instance.CurrentViewNode.Actions.ContainsKey(button.m_ActionKey))
        {
            FlowManager.Instance.TriggerAction(button.m_ActionKey, m_Parameters);
        }
    }
    #endregion

    #region Coroutines
    /// <summary>
    /// Starts a coroutine on this view and returns a handle that can stop it.
    /// </summary>
    protected StoppableCoroutine StartStoppableCoroutine(System.Collections.IEnumerator routine)
    {
        return TelraTia.Extensions.MonoBehaviourExtensions.StartStoppableCoroutine(this, routine);
    }
    #endregion
}
