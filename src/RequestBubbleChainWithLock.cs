/*
 * Turns a chain into a lock that carries a mentor value set in the Inspector and exposes it
 * read-only through Mentor. SetLock looks up, under the animation's transform, the lock objects
 * named for the other two mentors and deactivates their children. That leaves only the mentor's
 * own lock visible.
 */
using UnityEngine;

//Adds mentor referencing to the chain
public class RequestBubbleChainWithLock : RequestBubbleChain
{
    #region Constants
    private const string GREEN_LOCK_NAME = "Lock01";
    private const string BLUE_LOCK_NAME = "Lock02";
    private const string RED_LOCK_NAME = "Lock03";
    #endregion //Constants

    #region Member Variables
    [Header("Lock")]
    [SerializeField]
    private GameEnums.eMentor m_Mentor;
    #endregion //Member Variables

    #region Properties
    /// <summary>
    /// RequestBubble reads this when showing the bubble so the mentor skullet is initialized for
    /// this lock's mentor.
    /// </summary>
    public GameEnums.eMentor Mentor
    {
        get
        {
            return m_Mentor;
        }
    }
    #endregion //Properties

    #region Private Functions
    //Uses the mentor name to determine which type of lock to enable
    void SetLock()
    {
        Transform secondLockToHide = null;
        Transform firstLockToHide = null;
        // For a mentor that matches none of these cases, both references stay null and no lock is
        // hidden.
        switch (m_Mentor)
        {
            // For each mentor, the two locks that do not belong to it are looked up so both can be
            // hidden.
            case GameEnums.eMentor.MOANATELLA_GHOSTIER:
                GenericFunctions.FindTransformContainingName(BLUE_LOCK_NAME, m_Animation.transform, ref firstLockToHide);
                GenericFunctions.FindTransformContainingName(GREEN_LOCK_NAME, m_Animation.transform, ref secondLockToHide);
                break;

            case GameEnums.eMentor.CLEO_DE_NILE:
                GenericFunctions.FindTransformContainingName(RED_LOCK_NAME, m_Animation.transform, ref firstLockToHide);
                GenericFunctions.FindTransformContainingName(GREEN_LOCK_NAME, m_Animation.transform, ref secondLockToHide);
                break;

            case GameEnums.eMentor.HEADMISTRESS_BLOODGOOD:
                GenericFunctions.FindTransformContainingName(BLUE_LOCK_NAME, m_Animation.transform, ref firstLockToHide);
                GenericFunctions.FindTransformContainingName(RED_LOCK_NAME, m_Animation.transform, ref secondLockToHide);
                break;
        }

        //Turn off all locks that dont match
        if(firstLockToHide != null)
        {
            // GetComponentInChildren<Transform>() returns the lock's own Transform, and
            // enumerating a Transform yields its direct children. So the children are deactivated
            // while the lock object itself stays active.
            foreach(Transform t in firstLockToHide.GetComponentInChildren<Transform>())
            {
                t.gameObject.SetActive(false);
            }
        }
        if (secondLockToHide != null)
        {
            foreach (Transform t in secondLockToHide.GetComponentInChildren<Transform>())
            {
                t.gameObject.SetActive(false);
            }
        }
    }
    #endregion //Private Functions
}
