using UnityEngine;

/// <summary>
/// One sprite of a sprite atlas: its name and the part of the atlas texture it covers, in UV
/// space (0 to 1).
/// </summary>
[System.Serializable]
public class SpriteData
{
	#region Fields
	public string name;
	public Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);
	#endregion

	#region Constructor
	public SpriteData()
	{
	}

	public SpriteData(string spriteName, Rect uvRect)
	{
		name = spriteName;
		m_UVRect = uvRect;
	}
	#endregion
}
