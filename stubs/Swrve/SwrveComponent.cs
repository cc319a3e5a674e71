// Stands in for SwrveComponent, the Swrve analytics and remote-configuration SDK. The SDK
// initialises against its server, which this machine does not reach, so initialisation never
// completes and m_OnSwrveInitialized is never raised.
using UnityEngine;

/// <summary>
/// The analytics SDK's component.
/// </summary>
public class SwrveComponent : MonoBehaviour
{
	#region Types
	public delegate void OnSwrveInitialized();
	#endregion

	#region Fields
	/// <summary>Raised once the SDK has fetched its remote configuration.</summary>
	public static event OnSwrveInitialized m_OnSwrveInitialized;
	#endregion

	#region Constructors
	static SwrveComponent()
	{
		// Handlers of objects from before an engine reset are dropped.
		EngineHost.Resetting += () => m_OnSwrveInitialized = null;
	}
	#endregion
}
