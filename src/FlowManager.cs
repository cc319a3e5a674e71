using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Moves the application between its views. The app flow data file (Resources/XML/AppFlow) lists
/// the view nodes (key, name, prefab, popup or not) and, for each, the actions leading away from
/// it. TriggerAction looks the action up on the current node:
/// - to a view: every open view is closed (CloseView), then the new view is made from its prefab,
///   loaded with the action's parameters plus "FROM" (the key of the node left) and opened;
/// - to a popup: the current view loses the focus and the popup opens over it;
/// - a close action: the popup closes and the view under it gains the focus back, with the popup's
///   parameters and "FROM" set to the popup's key.
/// The node the flow starts on (the root of the file) has no view: the launcher triggers the first
/// action from it.
/// </summary>
public class FlowManager : MonoBehaviour
{
    #region Nested Types
    /// <summary>
    /// A node of the app flow: a view or popup and the actions leading away from it.
    /// </summary>
    public class ViewNode
    {
        private readonly string m_Key;
        private readonly string m_Name;
        private readonly string m_PrefabPath;
        private readonly bool m_IsPopup;
        private readonly Dictionary<string, string> m_Actions = new Dictionary<string, string>();

        public ViewNode(string key, string name, string prefabPath, bool isPopup)
        {
            m_Key = key;
            m_Name = name;
            m_PrefabPath = prefabPath;
            m_IsPopup = isPopup;
        }

        /// <summary>
        /// The key other views see in "FROM" and FromViewKey, e.g. "MAIN_MENU".
        /// </summary>
        public string Key { get { return m_Key; } }

        /// <summary>
        /// The view's name, e.g. "MainMenu"; also the name of its GameObject.
        /// </summary>
        public string Name { get { return m_Name; } }

        /// <summary>
        /// The Resources path of the view's prefab.
        /// </summary>
        public string PrefabPath { get { return m_PrefabPath; } }

        public bool IsPopup { get { return m_IsPopup; } }

        /// <summary>
        /// Action key to target view key; CLOSE_TARGET closes this popup.
        /// </summary>
        public Dictionary<string, string> Actions { get { return m_Actions; } }
    }
    #endregion

    #region Constants
    /// <summary>
    /// The app flow data file, under Resources.
    /// </summary>
    public const string APP_FLOW_PATH = "XML/AppFlow";
    /// <summary>
    /// The target of an action that closes the popup it is triggered from.
    /// </summary>
    public const string CLOSE_TARGET = "CLOSE";
    private const string FROM_KEY = "FROM";
    #endregion

    #region Fields
    private static FlowManager m_Instance;

    private readonly Dictionary<string, ViewNode> m_Nodes = new Dictionary<string, ViewNode>();
    private ViewNode m_RootNode;

    /// <summary>
    /// The open views, the bottom one first and the popups over it after.
    /// </summary>
    private readonly List<View> m_Views = new List<View>();
    private readonly List<ViewNode> m_ViewNodes = new List<ViewNode>();

    /// <summary>
    /// GameObjects given by the host in place of a view's prefab.
    /// </summary>
    private readonly Dictionary<string, GameObject> m_RegisteredViews = new Dictionary<string, GameObject>();

    /// <summary>
    /// Views closing for the current transition; the next view opens once none is left.
    /// </summary>
    private readonly List<View> m_ClosingViews = new List<View>();
    private ViewNode m_PendingNode;
    private GameObject m_PendingPrefab;
    private Dictionary<string, object> m_PendingParameters;
    private View m_OpeningView;

    private string m_FromViewKey = string.Empty;
    private string m_PreviousActionKey = string.Empty;
    private bool m_IsBusy = false;
    #endregion

    #region Properties
    public static bool IsInstanceNull
    {
        get { return m_Instance == null; }
    }

    public static FlowManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                Init();
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// The top open view (a popup when one is open), or null before the first view opens.
    /// </summary>
    public View CurrentView
    {
        get { return m_Views.Count > 0 ? m_Views[m_Views.Count - 1] : null; }
    }

    /// <summary>
    /// The node of the top open view, or the root node before the first view opens.
    /// </summary>
    public ViewNode CurrentViewNode
    {
        get { return m_ViewNodes.Count > 0 ? m_ViewNodes[m_ViewNodes.Count - 1] : m_RootNode; }
    }

    /// <summary>
    /// The key of the node the last transition left (empty before the first one).
    /// </summary>
    public string FromViewKey
    {
        get { return m_FromViewKey; }
    }

    /// <summary>
    /// The key of the last action that was carried out (empty before the first one).
    /// </summary>
    public string PreviousActionKey
    {
        get { return m_PreviousActionKey; }
    }

    /// <summary>
    /// True while a transition runs: from an accepted action until the new view has opened, or the
    /// closed popup has handed the focus back. Actions triggered meanwhile are refused.
    /// </summary>
    public bool IsBusy
    {
        get { return m_IsBusy; }
    }
    #endregion

    #region Unity Calls
    protected void Awake()
    {
        if (IsInstanceNull)
        {
            m_Instance = this;
            LoadAppFlow(APP_FLOW_PATH);
        }
        else
        {
            Debug.Log("There is already an instance of FlowManager in your scene, you might want to clean it up!");

            GameObject.Destroy(gameObject);
        }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Creates the manager if there is none yet.
    /// </summary>
    public static void Init()
    {
        if (m_Instance == null)
        {
            // Adding the component runs Awake, which assigns m_Instance.
            new GameObject("FlowManager", typeof(FlowManager));
        }
    }

    /// <summary>
    /// Gives a GameObject holding a View to use, in place of the prefab, each time the view with
    /// this key opens: it is copied like a prefab (keep it inactive so only the copies run).
    /// </summary>
    public void RegisterView(string viewKey, GameObject viewObject)
    {
        m_RegisteredViews[viewKey] = viewObject;
    }

    /// <summary>
    /// Carries out an action of the current node.
    /// </summary>
    /// <param name="actionKey">An action of the current node, e.g. "GO_TO_MAIN_MENU"</param>
    /// <param name="parameters">Handed to the new view (a copy, with "FROM" added), or to the view
    /// under a closing popup</param>
    /// <param name="closingParameters">Handed to CloseView of the views that close</param>
    /// <returns>False, with the error logged, when the action is refused: busy, unknown action or
    /// view, or a view without prefab</returns>
    public bool TriggerAction(string actionKey, Dictionary<string, object> parameters = null, Dictionary<string, object> closingParameters = null)
    {
        ViewNode fromNode = CurrentViewNode;
        if (m_IsBusy)
        {
            Debug.LogWarning("FlowManager is busy, action " + actionKey + " from " + NodeKey(fromNode) + " is ignored");
            return false;
        }

        string targetKey;
        if (fromNode == null || !fromNode.Actions.TryGetValue(actionKey, out targetKey))
        {
            Debug.LogError("FlowManager: no action " + actionKey + " from view " + NodeKey(fromNode));
            return false;
        }

        if (targetKey == CLOSE_TARGET)
        {
            return ClosePopup(actionKey, fromNode, parameters);
        }

        ViewNode targetNode;
        if (!m_Nodes.TryGetValue(targetKey, out targetNode))
        {
            Debug.LogError("FlowManager: action " + actionKey + " leads to unknown view " + targetKey);
            return false;
        }

        GameObject prefab = GetViewPrefab(targetNode);
        if (prefab == null)
        {
            Debug.LogError("FlowManager: the prefab of view " + targetNode.Key + " (" + targetNode.PrefabPath + ") is missing, the view does not open");
            return false;
        }

        m_IsBusy = true;
        m_PreviousActionKey = actionKey;
        m_FromViewKey = NodeKey(fromNode);

        m_PendingNode = targetNode;
        m_PendingPrefab = prefab;
        m_PendingParameters = parameters != null ? new Dictionary<string, object>(parameters) : new Dictionary<string, object>();
        m_PendingParameters[FROM_KEY] = m_FromViewKey;

        if (targetNode.IsPopup && CurrentView != null)
        {
            // The popup opens over the current view, which loses the focus meanwhile.
            CurrentView.LoseFocus();
            OpenPendingView();
        }
        else if (m_Views.Count == 0)
        {
            OpenPendingView();
        }
        else
        {
            // Every open view closes; the new one opens when the last has closed.
            m_ClosingViews.AddRange(m_Views);
            foreach (View view in m_Views.ToArray())
            {
                view.CloseView(closingParameters != null ? new Dictionary<string, object>(closingParameters) : null);
            }
        }

        return true;
    }

    /// <summary>
    /// Called by a view when its opening sequence has ended.
    /// </summary>
    public void OnViewOpenedByView(View view)
    {
        if (view == m_OpeningView)
        {
            m_OpeningView = null;
            m_IsBusy = false;
        }
    }

    /// <summary>
    /// Called by a view when its closing sequence has ended: the view is destroyed and the
    /// transition goes on.
    /// </summary>
    public void OnViewClosedByView(View view)
    {
        int index = m_Views.IndexOf(view);
        if (index < 0)
        {
            return;
        }

        ViewNode closedNode = m_ViewNodes[index];
        m_Views.RemoveAt(index);
        m_ViewNodes.RemoveAt(index);
        GameObject.Destroy(view.gameObject);

        if (view == m_OpeningView)
        {
            // Closed while it was opening: the transition ends here.
            m_OpeningView = null;
            m_IsBusy = false;
        }

        if (m_ClosingViews.Remove(view))
        {
            if (m_ClosingViews.Count == 0 && m_PendingNode != null)
            {
                OpenPendingView();
            }
        }
        else if (closedNode.IsPopup && index == m_Views.Count)
        {
            // A popup that closed (by a close action or by itself) hands the focus to the view
            // under it.
            HandFocusBack(view, closedNode);
        }
    }
    #endregion

    #region Private Methods
    private bool ClosePopup(string actionKey, ViewNode fromNode, Dictionary<string, object> parameters)
    {
        View popup = CurrentView;
        if (popup == null || !fromNode.IsPopup)
        {
            Debug.LogError("FlowManager: action " + actionKey + " closes a popup, but " + NodeKey(fromNode) + " is not one");
            return false;
        }

        m_IsBusy = true;
        m_PreviousActionKey = actionKey;
        popup.CloseView(parameters != null ? new Dictionary<string, object>(parameters) : null);
        return true;
    }

    private void HandFocusBack(View popup, ViewNode popupNode)
    {
        m_FromViewKey = popupNode.Key;
        m_IsBusy = false;

        View underView = CurrentView;
        if (underView != null)
        {
            Dictionary<string, object> focusParameters = popup.Parameters != null ? new Dictionary<string, object>(popup.Parameters) : new Dictionary<string, object>();
            focusParameters[FROM_KEY] = popupNode.Key;
            underView.GainFocus(focusParameters);
        }
    }

    private void OpenPendingView()
    {
        ViewNode node = m_PendingNode;
        GameObject prefab = m_PendingPrefab;
        Dictionary<string, object> parameters = m_PendingParameters;
        m_PendingNode = null;
        m_PendingPrefab = null;
        m_PendingParameters = null;

        GameObject viewObject = (GameObject)Instantiate(prefab);
        viewObject.name = node.Name;
        viewObject.SetActive(true);

        View view = viewObject.GetComponent<View>();
        if (view == null)
        {
            Debug.LogError("FlowManager: the prefab of view " + node.Key + " holds no View, the view does not open");
            GameObject.Destroy(viewObject);
            m_IsBusy = false;
            return;
        }

        m_Views.Add(view);
        m_ViewNodes.Add(node);
        m_OpeningView = view;

        view.OnViewLoaded(parameters);

        // A view may close itself while loading; it is not opened then.
        if (m_Views.Contains(view) && !view.IsClosing)
        {
            view.Open();
        }
    }

    private GameObject GetViewPrefab(ViewNode node)
    {
        GameObject registered;
        if (m_RegisteredViews.TryGetValue(node.Key, out registered) && registered != null)
        {
            return registered;
        }

        if (string.IsNullOrEmpty(node.PrefabPath))
        {
            return null;
        }

        return Resources.Load(node.PrefabPath) as GameObject;
    }

    private static string NodeKey(ViewNode node)
    {
        return node != null ? node.Key : string.Empty;
    }

    /// <summary>
    /// Reads the view nodes and their actions. The root element is the start node (no view):
    /// &lt;AppFlow key name&gt; with &lt;Action key target/&gt; children and &lt;View key name prefab popup&gt;
    /// children, each with its own &lt;Action&gt; children.
    /// </summary>
    private void LoadAppFlow(string path)
    {
        TextAsset text = Resources.Load(path) as TextAsset;
        if (text == null)
        {
            Debug.LogError("FlowManager: the app flow " + path + " doesn't exist");
            return;
        }

        XmlDocument document = new XmlDocument();
        document.LoadXml(text.text);
        XmlElement root = document.DocumentElement;

        m_RootNode = new ViewNode(root.GetAttribute("key"), root.GetAttribute("name"), string.Empty, false);
        LoadActions(root, m_RootNode);

        foreach (XmlNode child in root.ChildNodes)
        {
            XmlElement viewElement = child as XmlElement;
            if (viewElement == null || viewElement.Name != "View")
            {
                continue;
            }

            ViewNode node = new ViewNode(viewElement.GetAttribute("key"),
                                         viewElement.GetAttribute("name"),
                                         viewElement.GetAttribute("prefab"),
                                         viewElement.GetAttribute("popup") == "true");
            LoadActions(viewElement, node);
            m_Nodes.Add(node.Key, node);
        }
    }

    private static void LoadActions(XmlElement element, ViewNode node)
    {
        foreach (XmlNode child in element.ChildNodes)
        {
            XmlElement actionElement = child as XmlElement;
            if (actionElement != null && actionElement.Name == "Action")
            {
                node.Actions[actionElement.GetAttribute("key")] = actionElement.GetAttribute("target");
            }
        }
    }
    #endregion
}
