// Stand-in for the engine's UnityEngine.Shader: a named shader; nothing is compiled or run.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A shader, known by name.</summary>
	public sealed class Shader : Object
	{
		#region Fields
		private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		#endregion

		#region Constructors
		private Shader(string shaderName)
		{
			name = shaderName;
		}
		#endregion

		#region Methods
		/// <summary>The shader of that name; the same object for the same name. Null for a null or empty name.</summary>
		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			Shader shader;
			if (!s_Shaders.TryGetValue(name, out shader) || shader == null)
			{
				shader = new Shader(name);
				s_Shaders[name] = shader;
			}
			return shader;
		}
		#endregion
	}
}
