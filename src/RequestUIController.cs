/*
 * Lazily creates a singleton GameObject that owns one RequestPanel. The panel is instantiated from
 * a Resources prefab on first access and parented under the controller. UnloadRequestPanel
 * destroys it, so the next access loads a fresh one.
 */
using UnityEngine;

public class RequestUIController : MonoBehaviour
{

    #region Fields
    protected const string REQUEST_PANEL_PATH = "Prefabs/Requests/RequestPanel";

    protected RequestPanel m_RequestPanel;
    #endregion

    #region Singleton
    private static RequestUIController m_Instance = null;

    public static RequestUIController Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GameObject("RequestUIController", typeof(RequestUIController)).GetComponent<RequestUIController>();
            }
            return m_Instance;
        }
    }
    public static bool IsInstanceNull
    {
        get
        {
            return m_Instance == null;
        }
    }
    #endregion

    #region Properties
    public RequestPanel RequestPanel
    {
        get
        {
            if (m_RequestPanel == null)
            {
                // Runs only when no panel exists. The prefab must carry a RequestPanel component,
                // and the new instance is parented under this controller's transform.
                m_RequestPanel = (Instantiate(Resources.Load(REQUEST_PANEL_PATH)) as GameObject).GetComponent<RequestPanel>();
                if (m_RequestPanel != null)
                {
                    m_RequestPanel.transform.parent = transform;
                }
            }
            return m_RequestPanel;
        }
    }
    #endregion
    #region Methods

    public virtual void UnloadRequestPanel()
    {
        if (m_RequestPanel != null)
        {
            Destroy(m_RequestPanel.gameObject);
            // Cleared so that the RequestPanel property loads the prefab again on its next access.
            m_RequestPanel = null;
        }
    }

    #endregion
}
