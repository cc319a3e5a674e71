using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A component that observers can register with. NotifyObservers calls OnNotify(this, args) on
/// each of them, in registration order.
/// </summary>
public class Subject : MonoBehaviour, ISubject
{
    #region Fields
    /// <summary>
    /// The observers to notify, in registration order.
    /// </summary>
    protected List<SubjectObserver> m_Observers = new List<SubjectObserver>();
    #endregion

    #region Unity Calls
    /// <summary>
    /// Runs before the first Update; subclasses extend it.
    /// </summary>
    protected virtual void Start()
    {
        // Observers destroyed before this subject started are dropped.
        m_Observers.RemoveAll(observer => observer == null);
    }

    /// <summary>
    /// A destroyed subject notifies nobody anymore and is forgotten by its observers.
    /// </summary>
    protected virtual void OnDestroy()
    {
        foreach (SubjectObserver observer in m_Observers.ToArray())
        {
            if (observer != null)
            {
                observer.ForgetSubject(this);
            }
        }
        m_Observers.Clear();
    }
    #endregion

    #region ISubject
    public virtual void RegisterObserver(SubjectObserver observer)
    {
        if (observer == null)
        {
            return;
        }

        if (!m_Observers.Contains(observer))
        {
            m_Observers.Add(observer);
        }
        // The observer keeps track of this subject so it can unregister when it is destroyed.
        observer.RememberSubject(this);
    }

    public virtual void UnregisterObserver(SubjectObserver observer)
    {
        if (observer == null)
        {
            return;
        }

        m_Observers.Remove(observer);
        observer.ForgetSubject(this);
    }

    public virtual void NotifyObservers(object args)
    {
        // A copy is walked, so observers may register or unregister while being notified.
        foreach (SubjectObserver observer in m_Observers.ToArray())
        {
            // Observers destroyed since they registered are skipped.
            if (observer != null)
            {
                observer.OnNotify(this, args);
            }
        }
    }
    #endregion
}
