using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A subject that also observes other subjects. The subjects set in m_SubjectsList are observed
/// from Start; subjects registered with later through their RegisterObserver are added to that list.
/// On destroy it unregisters from all of them.
/// </summary>
public class SubjectObserver : Subject
{
    #region Fields
    /// <summary>
    /// The subjects this object observes.
    /// </summary>
    [SerializeField]
    protected List<Subject> m_SubjectsList = new List<Subject>();
    #endregion

    #region Unity Calls
    protected override void Start()
    {
        base.Start();

        // Registering adds nothing twice, so subjects that registered this object earlier are
        // left as they are.
        foreach (Subject subject in m_SubjectsList.ToArray())
        {
            if (subject != null)
            {
                subject.RegisterObserver(this);
            }
        }
    }

    protected override void OnDestroy()
    {
        foreach (Subject subject in m_SubjectsList.ToArray())
        {
            if (subject != null)
            {
                subject.UnregisterObserver(this);
            }
        }
        m_SubjectsList.Clear();

        base.OnDestroy();
    }
    #endregion

    #region Observer
    /// <summary>
    /// Called by an observed subject when it notifies. The base observer reacts to no event;
    /// subclasses override this to handle the events of their subjects.
    /// </summary>
    /// <param name="subject">The subject that notified</param>
    /// <param name="args">What the subject sent</param>
    public virtual void OnNotify(ISubject subject, object args)
    {
    }

    /// <summary>
    /// Records a subject this object was registered with.
    /// </summary>
    public void RememberSubject(Subject subject)
    {
        if (subject != null && !m_SubjectsList.Contains(subject))
        {
            m_SubjectsList.Add(subject);
        }
    }

    /// <summary>
    /// Drops a subject this object no longer observes.
    /// </summary>
    public void ForgetSubject(Subject subject)
    {
        m_SubjectsList.Remove(subject);
    }
    #endregion
}
