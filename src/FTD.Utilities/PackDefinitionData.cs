using System;
using System.Collections.Generic;

namespace FTD.Utilities
{
	/// <summary>
	/// One pack of the game: the store product that unlocks it (its name), whether it comes free,
	/// and the ids of the items it holds.
	/// </summary>
	[Serializable]
	public class PackDefinitionData
	{
		#region Private fields
		private readonly string m_PackName;
		private readonly bool m_IsFree;
		private readonly List<string> m_ItemIds;
		#endregion

		#region Constructor
		public PackDefinitionData(string packName, bool isFree, List<string> itemIds)
		{
			m_PackName = packName;
			m_IsFree = isFree;
			m_ItemIds = itemIds ?? new List<string>();
		}
		#endregion

		#region Properties
		/// <summary>
		/// The pack's name, which is also the store product that unlocks it.
		/// </summary>
		public string PackName
		{
			get { return m_PackName; }
		}

		/// <summary>
		/// True for a pack that is unlocked without a purchase.
		/// </summary>
		public bool IsFree
		{
			get { return m_IsFree; }
		}

		public bool ContainsItem(string itemId)
		{
			return m_ItemIds.Contains(itemId);
		}
		#endregion

		#region Conversions
		/// <summary>
		/// The pack of that name as PackDefinition defines it; a pack it does not define comes back
		/// paid and empty, under that name.
		/// </summary>
		public static explicit operator PackDefinitionData(string packName)
		{
			PackDefinitionData pack = PackDefinition.Instance.GetPackDefinition(packName);
			return pack ?? new PackDefinitionData(packName, false, null);
		}

		public override string ToString()
		{
			return m_PackName;
		}
		#endregion
	}
}
