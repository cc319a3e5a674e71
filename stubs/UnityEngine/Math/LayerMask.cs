// Stand-in for the engine's UnityEngine.LayerMask: layer names and masks, from the project's layer settings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A set of layers as a bit mask, and the project's layer names.</summary>
	[Serializable]
	public struct LayerMask
	{
		#region Fields
		/// <summary>The project's layers: the engine's built-in ones and the one the scripts name.</summary>
		private static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
		{
			{ "Default", 0 },
			{ "TransparentFX", 1 },
			{ "Ignore Raycast", 2 },
			{ "Water", 4 },
			{ "UI", 5 },
			{ "Mask", 8 },
		};

		private int m_Mask;
		#endregion

		#region Members
		public int value { get { return m_Mask; } set { m_Mask = value; } }

		/// <summary>The layer number of a name, or -1 when no layer has that name.</summary>
		public static int NameToLayer(string layerName)
		{
			int layer;
			if (layerName != null && s_Layers.TryGetValue(layerName, out layer)) return layer;
			return -1;
		}

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask mask; mask.m_Mask = intVal; return mask; }
		#endregion
	}
}
