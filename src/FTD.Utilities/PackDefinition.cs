using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FTD.Utilities
{
	/// <summary>
	/// Says which pack each lockable item belongs to, and which packs are free, from the pack data
	/// file in Resources: {"Packs": [{"name": "...", "free": false, "items": ["...", ...]}, ...]}.
	/// </summary>
	public class PackDefinition : MonoBehaviour
	{
		#region Constants
		/// <summary>
		/// Resources path of the pack file (Resources/Configuration/PackDefinitions.json).
		/// </summary>
		private const string PACK_DEFINITIONS_PATH = "Configuration/PackDefinitions";
		private const string PACKS_KEY = "Packs";
		private const string NAME_KEY = "name";
		private const string FREE_KEY = "free";
		private const string ITEMS_KEY = "items";
		#endregion

		#region Private fields
		/// <summary>
		/// Packs in file order; an item listed in two packs belongs to the first.
		/// </summary>
		private readonly List<PackDefinitionData> m_Packs = new List<PackDefinitionData>();
		#endregion

		#region Singleton
		private static PackDefinition m_Instance = null;

		public static bool IsInstanceNull
		{
			get { return m_Instance == null; }
		}

		/// <summary>
		/// Created with its own GameObject on first use; the file is read then.
		/// </summary>
		public static PackDefinition Instance
		{
			get
			{
				if (m_Instance == null)
				{
					// Adding the component runs Awake, which sets m_Instance and reads the file.
					new GameObject("PackDefinition", typeof(PackDefinition));
				}

				return m_Instance;
			}
		}
		#endregion

		#region MonoBehaviour methods
		protected void Awake()
		{
			if (IsInstanceNull)
			{
				m_Instance = this;
				DontDestroyOnLoad(gameObject);
				LoadPackDefinitions();
			}
			else
			{
				Debug.Log("There is already an instance of PackDefinition in your scene, you might want to clean it up!");
				Destroy(gameObject);
			}
		}

		protected void OnDestroy()
		{
			if (m_Instance == this)
			{
				m_Instance = null;
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// The name of the pack holding the item, or null when no pack holds it.
		/// </summary>
		public string GetPackForItem(string itemId)
		{
			foreach (PackDefinitionData pack in m_Packs)
			{
				if (pack.ContainsItem(itemId))
				{
					return pack.PackName;
				}
			}

			return null;
		}

		/// <summary>
		/// The pack of that name, or null when the file does not define it.
		/// </summary>
		public PackDefinitionData GetPackDefinition(string packName)
		{
			foreach (PackDefinitionData pack in m_Packs)
			{
				if (pack.PackName == packName)
				{
					return pack;
				}
			}

			return null;
		}
		#endregion

		#region Private methods
		private void LoadPackDefinitions()
		{
			TextAsset packFile = Resources.Load(PACK_DEFINITIONS_PATH) as TextAsset;
			Hashtable root = packFile != null ? MiniJSON.jsonDecode(packFile.text) as Hashtable : null;
			ArrayList packs = root != null ? root[PACKS_KEY] as ArrayList : null;
			if (packs == null)
			{
				Debug.LogError("PackDefinition could not read the pack file " + PACK_DEFINITIONS_PATH);
				return;
			}

			foreach (object packEntry in packs)
			{
				Hashtable pack = packEntry as Hashtable;
				string packName = pack != null ? pack[NAME_KEY] as string : null;
				if (string.IsNullOrEmpty(packName))
				{
					Debug.LogWarning("PackDefinition skipped a pack with no name in " + PACK_DEFINITIONS_PATH);
					continue;
				}

				List<string> itemIds = new List<string>();
				ArrayList items = pack[ITEMS_KEY] as ArrayList;
				if (items != null)
				{
					foreach (object item in items)
					{
						if (item is string)
						{
							itemIds.Add((string)item);
						}
					}
				}

				bool isFree = pack[FREE_KEY] is bool && (bool)pack[FREE_KEY];
				m_Packs.Add(new PackDefinitionData(packName, isFree, itemIds));
			}
		}
		#endregion
	}
}
