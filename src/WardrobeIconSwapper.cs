using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows, on a wardrobe tray, the icon of the category being dressed: the icon object named
/// after the category id.
/// </summary>
public class WardrobeIconSwapper : MonoBehaviour
{
	#region Serialized Fields
	[SerializeField]
	protected List<GameObject> m_Icons = new List<GameObject>();
	#endregion

	#region Public Methods
	/// <summary>
	/// Shows the icon named iconId and hides the others.
	/// </summary>
	public virtual void SetIcon(string iconId)
	{
		foreach (GameObject icon in m_Icons)
		{
			if (icon != null)
			{
				icon.SetActive(icon.name == iconId);
			}
		}
	}
	#endregion
}
