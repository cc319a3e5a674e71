/// <summary>
/// Something other objects can observe: observers register with it and are told, through
/// SubjectObserver.OnNotify, each time it notifies.
/// </summary>
public interface ISubject
{
    /// <summary>
    /// Adds the observer; an observer already registered is not added twice.
    /// </summary>
    void RegisterObserver(SubjectObserver observer);

    /// <summary>
    /// Removes the observer; one that was never registered is ignored.
    /// </summary>
    void UnregisterObserver(SubjectObserver observer);

    /// <summary>
    /// Calls OnNotify(this, args) on every registered observer.
    /// </summary>
    void NotifyObservers(object args);
}
