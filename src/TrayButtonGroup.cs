using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tab buttons of a tray: one shows as active at a time.
/// </summary>
public class TrayButtonGroup : MonoBehaviour
{
	#region Serialized Fields
	/// <summary>
	/// For each tab, the object shown while that tab is active.
	/// </summary>
	[SerializeField]
	protected List<GameObject> m_ActiveStates = new List<GameObject>();
	#endregion

	#region Public Methods
	public virtual void SetActiveButton(int index)
	{
		for (int i = 0; i < m_ActiveStates.Count; i++)
		{
			if (m_ActiveStates[i] != null)
			{
				m_ActiveStates[i].SetActive(i == index);
			}
		}
	}
	#endregion
}
