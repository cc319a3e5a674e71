/*
 * Shows or hides an optional shadow object, doing nothing when none is assigned.
 */
using UnityEngine;

public class ShadowController : MonoBehaviour 
{
    [SerializeField]
    private GameObject m_Shadow = null;

    public void ShowShadow(bool value = true)
    {
        if(null == m_Shadow)
        {
            return;
        }
        m_Shadow.SetActive(value); 
    }
}
