/*
 * Holds a mentor value set in the Inspector and exposes it read-only through Mentor. It has no
 * other behaviour.
 */
using UnityEngine;

//Container that holds a bunch of bubbles
public class RequestBubbleContainer : MonoBehaviour
{
    #region Member Variables
    [Header("Mentor")]
    [SerializeField]
    protected GameEnums.eMentor m_Mentor;
    #endregion //Member Variables

    #region Properties
    public GameEnums.eMentor Mentor
    {
        get
        {
            return m_Mentor;
        }
    }
    #endregion //Properties
}
