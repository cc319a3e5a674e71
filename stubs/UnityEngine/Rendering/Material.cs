// Stand-in for the engine's UnityEngine.Material: a shader plus named property values, kept as state.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A shader with its property values (colours, floats, textures).</summary>
	public class Material : Object
	{
		#region Constants
		private const string MAIN_COLOR = "_Color";
		private const string MAIN_TEXTURE = "_MainTex";
		#endregion

		#region Fields
		private Shader m_Shader;
		private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		private Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		private Dictionary<string, Vector2> m_TextureOffsets = new Dictionary<string, Vector2>();
		private Dictionary<string, Vector2> m_TextureScales = new Dictionary<string, Vector2>();

		/// <summary>The renderer this material was copied for by Renderer.material, if any.</summary>
		internal Renderer m_InstanceOwner;
		#endregion

		#region Constructors
		public Material(Shader shader)
		{
			m_Shader = shader;
			name = shader != null ? shader.name : string.Empty;
			// Every material starts with a white _Color whatever its shader, unlike Unity, where a
			// new material takes its starting values from the shader's property defaults.
			m_Colors[MAIN_COLOR] = Color.white;
		}

		/// <summary>A copy of another material: same shader and property values.</summary>
		public Material(Material source)
		{
			CopyFrom(source);
			name = source.name;
		}
		#endregion

		#region Properties
		public Shader shader
		{
			get { return m_Shader; }
			set { m_Shader = value; }
		}

		public Color color
		{
			get { return GetColor(MAIN_COLOR); }
			set { SetColor(MAIN_COLOR, value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture(MAIN_TEXTURE); }
			set { SetTexture(MAIN_TEXTURE, value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset(MAIN_TEXTURE); }
			set { SetTextureOffset(MAIN_TEXTURE, value); }
		}

		public Vector2 mainTextureScale
		{
			get { return GetTextureScale(MAIN_TEXTURE); }
			set { SetTextureScale(MAIN_TEXTURE, value); }
		}
		#endregion

		#region Properties by name
		/// <summary>True when a value of that name was set on the material (or is one every material has).</summary>
		public bool HasProperty(string propertyName)
		{
			if (propertyName == null)
			{
				return false;
			}
			// Only values set on this material count, plus _MainTex, unlike Unity, which answers
			// from the shader's declared properties; so a property the shader declares but nobody
			// has set gives false here.
			return m_Floats.ContainsKey(propertyName) || m_Colors.ContainsKey(propertyName)
				|| m_Textures.ContainsKey(propertyName) || propertyName == MAIN_TEXTURE;
		}

		public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float v; return m_Floats.TryGetValue(propertyName, out v) ? v : 0f; }

		public void SetColor(string propertyName, Color value) { m_Colors[propertyName] = value; }
		public Color GetColor(string propertyName)
		{
			Color c;
			if (m_Colors.TryGetValue(propertyName, out c)) return c;
			return Color.clear;
		}

		public void SetTexture(string propertyName, Texture value) { m_Textures[propertyName] = value; }
		public Texture GetTexture(string propertyName) { Texture t; return m_Textures.TryGetValue(propertyName, out t) ? t : null; }

		public void SetTextureOffset(string propertyName, Vector2 offset) { m_TextureOffsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return m_TextureOffsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
		public void SetTextureScale(string propertyName, Vector2 scale) { m_TextureScales[propertyName] = scale; }
		public Vector2 GetTextureScale(string propertyName) { Vector2 v; return m_TextureScales.TryGetValue(propertyName, out v) ? v : Vector2.one; }
		#endregion

		#region Copying
		internal override Object CloneAsset()
		{
			return new Material(this);
		}

		private void CopyFrom(Material source)
		{
			m_Shader = source.m_Shader;
			m_Floats = new Dictionary<string, float>(source.m_Floats);
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
			m_TextureOffsets = new Dictionary<string, Vector2>(source.m_TextureOffsets);
			m_TextureScales = new Dictionary<string, Vector2>(source.m_TextureScales);
		}
		#endregion
	}
}
