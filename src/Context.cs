using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A state machine over the State components on this object and its children. SetCurrentState
/// ends the current state and begins the one with that id; every frame the current state is
/// updated, and a state that is done hands over to the state its GetNextStateId names.
/// </summary>
public class Context : MonoBehaviour
{
    #region Fields
    private State m_CurrentState;
    #endregion

    #region Properties
    /// <summary>
    /// The running state, or null before the first SetCurrentState.
    /// </summary>
    public State CurrentState
    {
        get { return m_CurrentState; }
    }
    #endregion

    #region Unity Calls
    protected virtual void Update()
    {
        if (m_CurrentState == null)
        {
            return;
        }

        m_CurrentState.UpdateState();

        if (m_CurrentState != null && m_CurrentState.IsDone)
        {
            string nextStateId = m_CurrentState.GetNextStateId();
            // A done state with no next id stays current.
            if (!string.IsNullOrEmpty(nextStateId))
            {
                SetCurrentState(nextStateId);
            }
        }
    }
    #endregion

    #region States
    /// <summary>
    /// Ends the current state and begins the state with the given id.
    /// </summary>
    /// <param name="stateId">The StateId of a State on this object or its children</param>
    public virtual void SetCurrentState(string stateId)
    {
        State nextState = FindState(stateId);
        if (nextState == null)
        {
            Debug.LogError("Context " + name + " has no state with id " + stateId);
            return;
        }

        if (m_CurrentState != null)
        {
            m_CurrentState.OnEnd();
        }

        m_CurrentState = nextState;
        m_CurrentState.Enter(this);
    }

    /// <summary>
    /// Finds a state by id among the states of this object and its children, inactive ones included.
    /// </summary>
    protected State FindState(string stateId)
    {
        foreach (State state in GetComponentsInChildren<State>(true))
        {
            if (state.StateId == stateId)
            {
                return state;
            }
        }

        return null;
    }
    #endregion
}
