/// <summary>
/// Base for the main-menu states. It copies the inspector-chosen id into StateId and caches the
/// context as a MainMenuContext.
/// </summary>
public class MainMenuState : State
{
    [TypeSafeEnumAttribute(typeof(eMainMenuStateId))]
    public string m_MainMenuStateId;

    protected MainMenuContext m_MainMenuContext;

    protected virtual void Awake()
    {
        // Set in Awake so the id exists before any Start runs.
        StateId = m_MainMenuStateId;
    }

    protected override void Start()
    {
        base.Start();

        // The as cast yields null if the current context is not a MainMenuContext.
        m_MainMenuContext = m_CurrentContext as MainMenuContext;
    }
}
