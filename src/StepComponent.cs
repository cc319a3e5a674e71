/*
 * Carries a serialized ID and start visibility for an object that takes part in a step, plus an
 * activity flag. Init runs once and sets the GameObject's active state to VisibleOnStart. The
 * IsActive setter calls OnActivate only when the value actually changes. Copy shows or hides this
 * object, and derived components add the rest of their behaviour by overriding the empty hooks.
 */
using System.Security;
using UnityEngine;

public class StepComponent : SubjectObserver 
{
    [SerializeField] protected string m_ID = string.Empty;
    [SerializeField] protected bool m_VisibleOnStart;
    protected bool m_IsActive = false;
    protected bool m_IsInitialized = false;
    protected StepItem m_ParentStepItem;

    public StepComponent() : base()
    {

    }

    public virtual string ID
    {
        get
        {
            return m_ID;
        }
    }

    public bool VisibleOnStart
    {
        get
        {
            return m_VisibleOnStart;
        }
        set
        {
            m_VisibleOnStart = value;
        }
    }

    public bool IsActive
    {
        get
        {
            return m_IsActive;
        }
        set
        {
            if(m_IsActive != value)
            {
                m_IsActive= value;
                OnActivate(value);
            }
        }
    }

    public StepItem ParentStepItem
    {
        get
        {
            return m_ParentStepItem;
        }
        set
        {
            m_ParentStepItem = value;
        }
    }

    public virtual void Reset()
    {

    }

    public virtual void Init()
    {
        if(m_IsInitialized == false)
        {
            gameObject.SetActive(m_VisibleOnStart);
            // m_IsActive starts false, so this call does not trigger OnActivate unless IsActive
            // was set to true before Init.
            IsActive = false;
            m_IsInitialized = true;
        }
    }

    public virtual void OnColorChanged(Color color)
	{
	}

	public virtual void OnItemSelected(GameObject item)
	{
	}

    public virtual void Copy(StepComponent copyFrom, bool activateComponent = true)
    {
        gameObject.SetActive(activateComponent);
    }

    protected virtual void OnActivate(bool activate)
    {
    }
}
