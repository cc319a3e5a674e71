// Stand-in for the engine's UnityEngine.UI namespace. The game's scripts import it but use none of its types, so the
// namespace only has to exist.
namespace UnityEngine.UI
{
	/// <summary>Marks the namespace; no script uses anything of the engine's UI kit.</summary>
	internal static class UINamespace
	{
	}
}
