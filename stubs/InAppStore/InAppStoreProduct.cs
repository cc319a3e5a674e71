// Stands in for the in-app store plug-in's product record (see InAppStore.cs).
using System.Collections.Generic;

/// <summary>
/// A product the store sells. A product that unlocks others (a bundle such as "UnlockAll") lists
/// their names.
/// </summary>
public class InAppStoreProduct
{
	#region Fields
	private readonly List<string> m_ProductNamesToUnlock;
	#endregion

	#region Properties
	/// <summary>The products this one unlocks when bought (empty for a single pack).</summary>
	public List<string> ProductNamesToUnlock
	{
		get { return m_ProductNamesToUnlock; }
	}
	#endregion

	#region Public Methods
	public InAppStoreProduct(List<string> productNamesToUnlock)
	{
		m_ProductNamesToUnlock = productNamesToUnlock;
	}
	#endregion
}
