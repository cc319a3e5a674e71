using UnityEngine;

/// <summary>
/// A sprite cut from a sprite atlas, shown by the Renderer of its object: the renderer's
/// material takes the atlas texture, offset and scaled to the sprite's part of it, and the
/// sprite's colour and alpha.
/// </summary>
public class BudgeSprite : MonoBehaviour
{
	#region Fields
	[SerializeField]
	protected BudgeSpriteAtlasData m_AtlasData;

	[SerializeField]
	protected string m_SpriteName;

	/// <summary>
	/// When set, changing the atlas only swaps the texture and keeps the sprite's part of it
	/// (atlases laid out alike); otherwise the sprite is looked up again in the new atlas.
	/// </summary>
	[SerializeField]
	protected bool m_UpdateOnlyTexture;

	[SerializeField]
	protected Color m_Color = Color.white;

	protected SpriteData m_SpriteData;
	#endregion

	#region Properties
	public BudgeSpriteAtlasData AtlasData
	{
		get { return m_AtlasData; }
		set
		{
			m_AtlasData = value;
			if (m_UpdateOnlyTexture)
			{
				ApplyToRenderer();
			}
			else
			{
				SwitchSprite(m_SpriteName);
			}
		}
	}

	public bool UpdateOnlyTexture
	{
		get { return m_UpdateOnlyTexture; }
		set { m_UpdateOnlyTexture = value; }
	}

	/// <summary>
	/// The name of the sprite shown.
	/// </summary>
	public string SpriteName
	{
		get { return m_SpriteName; }
	}

	public float Alpha
	{
		get { return m_Color.a; }
		set
		{
			m_Color.a = value;
			ApplyColor();
		}
	}
	#endregion

	#region Unity Methods
	protected virtual void Awake()
	{
		if (m_AtlasData != null && !string.IsNullOrEmpty(m_SpriteName))
		{
			SwitchSprite(m_SpriteName);
		}
		else
		{
			ApplyColor();
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Shows the sprite of that name from the current atlas; returns false (with a warning) and
	/// keeps the sprite shown when the atlas has no such sprite.
	/// </summary>
	public bool SwitchSprite(string spriteName)
	{
		SpriteData data = m_AtlasData != null ? m_AtlasData.GetSpriteData(spriteName) : null;
		if (data == null)
		{
			Debug.LogWarning(name + ": no sprite named " + spriteName + " in the atlas " + (m_AtlasData != null ? m_AtlasData.name : "(none)"));
			return false;
		}

		m_SpriteName = spriteName;
		m_SpriteData = data;
		ApplyToRenderer();
		return true;
	}

	/// <summary>
	/// Changes the atlas, then shows the sprite of that name from it.
	/// </summary>
	public bool SwitchCollectionAndSprite(BudgeSpriteAtlasData atlasData, string spriteName)
	{
		m_AtlasData = atlasData;
		return SwitchSprite(spriteName);
	}
	#endregion

	#region Private Methods
	protected void ApplyToRenderer()
	{
		Renderer spriteRenderer = GetComponent<Renderer>();
		if (spriteRenderer == null || m_AtlasData == null || m_AtlasData.Material == null)
		{
			return;
		}

		Material material = spriteRenderer.material;
		material.mainTexture = m_AtlasData.Material.mainTexture;
		if (m_SpriteData != null)
		{
			material.mainTextureOffset = new Vector2(m_SpriteData.m_UVRect.x, m_SpriteData.m_UVRect.y);
			material.mainTextureScale = new Vector2(m_SpriteData.m_UVRect.width, m_SpriteData.m_UVRect.height);
		}
		material.color = m_Color;
	}

	protected void ApplyColor()
	{
		Renderer spriteRenderer = GetComponent<Renderer>();
		if (spriteRenderer != null)
		{
			spriteRenderer.material.color = m_Color;
		}
	}
	#endregion
}
