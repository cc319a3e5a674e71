using UnityEngine;

/// <summary>
/// One state of a Context. The context calls OnBegin when it enters the state, UpdateState every
/// frame while it is current, and OnEnd when it leaves it; once m_IsDone is set, the context moves
/// to the state GetNextStateId names.
/// </summary>
public class State : MonoBehaviour
{
    #region Fields
    /// <summary>
    /// The context running this state.
    /// </summary>
    protected Context m_CurrentContext;

    /// <summary>
    /// Set by the state when it is finished.
    /// </summary>
    protected bool m_IsDone = false;

    private string m_StateId = string.Empty;
    #endregion

    #region Properties
    /// <summary>
    /// The id the context finds this state by.
    /// </summary>
    public string StateId
    {
        get { return m_StateId; }
        set { m_StateId = value; }
    }

    public bool IsDone
    {
        get { return m_IsDone; }
    }
    #endregion

    #region Unity Calls
    /// <summary>
    /// Finds the context this state belongs to: the one on this object or on a parent.
    /// </summary>
    protected virtual void Start()
    {
        if (m_CurrentContext == null)
        {
            m_CurrentContext = GetComponentInParent<Context>();
        }
    }
    #endregion

    #region State
    /// <summary>
    /// The id of the state that follows this one once it is done; null or empty to stay in it.
    /// </summary>
    public virtual string GetNextStateId()
    {
        return null;
    }

    /// <summary>
    /// Called by the context when it enters this state.
    /// </summary>
    public virtual void OnBegin()
    {
    }

    /// <summary>
    /// Called by the context every frame while this state is current.
    /// </summary>
    public virtual void UpdateState()
    {
    }

    /// <summary>
    /// Called by the context when it leaves this state.
    /// </summary>
    public virtual void OnEnd()
    {
    }

    /// <summary>
    /// Called by the context to enter this state: clears m_IsDone and begins.
    /// </summary>
    public void Enter(Context context)
    {
        m_CurrentContext = context;
        m_IsDone = false;
        OnBegin();
    }
    #endregion
}
