using System;
using UnityEngine;

namespace Utilities
{
	/// <summary>
	/// A key and a value the engine can serialize (KeyValuePair cannot be), the entry type of
	/// EditableSerializableDictionary.
	/// </summary>
	[Serializable]
	public class SerializableKeyValuePair<TKey, TValue>
	{
		#region Serialized fields
		[SerializeField]
		protected TKey m_Key;
		[SerializeField]
		protected TValue m_Value;
		#endregion

		#region Properties
		public TKey Key
		{
			get { return m_Key; }
			set { m_Key = value; }
		}

		public TValue Value
		{
			get { return m_Value; }
		}
		#endregion

		public override string ToString()
		{
			return "[" + m_Key + ", " + m_Value + "]";
		}
	}
}
