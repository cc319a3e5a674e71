// Stand-in for the engine's UnityEngine.EventSystems namespace. The game's scripts import it but use none of its
// types, so the namespace only has to exist.
namespace UnityEngine.EventSystems
{
	/// <summary>Marks the namespace; no script uses anything of the engine's event system.</summary>
	internal static class EventSystemsNamespace
	{
	}
}
