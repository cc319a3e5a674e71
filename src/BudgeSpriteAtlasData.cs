using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A sprite atlas: the material holding the atlas texture and the sprites cut from it, by name.
/// Sits on the atlas prefab, which the scripts load from Resources.
/// </summary>
public class BudgeSpriteAtlasData : MonoBehaviour
{
	#region Fields
	[SerializeField]
	protected Material m_Material;

	[SerializeField]
	protected List<SpriteData> m_SpriteDataList = new List<SpriteData>();
	#endregion

	#region Properties
	public Material Material
	{
		get { return m_Material; }
	}

	public List<SpriteData> SpriteDataList
	{
		get { return m_SpriteDataList; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// The sprite of that name, or null.
	/// </summary>
	public SpriteData GetSpriteData(string spriteName)
	{
		foreach (SpriteData data in m_SpriteDataList)
		{
			if (data != null && data.name == spriteName)
			{
				return data;
			}
		}

		return null;
	}
	#endregion
}
