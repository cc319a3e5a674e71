/// <summary>
/// Generic events a subject can pass as the args of NotifyObservers.
/// </summary>
public enum eObserverEvent
{
    UIBUTTON_FIRE_PRESS
}
