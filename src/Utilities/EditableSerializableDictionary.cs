using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utilities
{
	/// <summary>
	/// A dictionary edited and serialized as a list of key/value entries: OnBeforeSerialize writes
	/// the dictionary into the list, OnAfterDeserialize rebuilds the dictionary from it.
	/// </summary>
	[Serializable]
	public class EditableSerializableDictionary<TKey, TValue, TPair> : Dictionary<TKey, TValue>
		where TPair : SerializableKeyValuePair<TKey, TValue>, new()
	{
		#region Serialized fields
		[SerializeField]
		protected List<TPair> m_KeyValuePairList = new List<TPair>();
		#endregion

		#region Serialization
		/// <summary>
		/// Writes the dictionary's entries into the serialized list.
		/// </summary>
		public virtual void OnBeforeSerialize()
		{
			m_KeyValuePairList.Clear();

			foreach (KeyValuePair<TKey, TValue> entry in this)
			{
				TPair pair = new TPair();
				pair.Key = entry.Key;
				pair.Value = entry.Value;
				m_KeyValuePairList.Add(pair);
			}
		}

		/// <summary>
		/// Rebuilds the dictionary from the serialized list; a repeated key keeps its first entry
		/// and is reported.
		/// </summary>
		public virtual void OnAfterDeserialize()
		{
			Clear();

			foreach (TPair pair in m_KeyValuePairList)
			{
				if (ContainsKey(pair.Key))
				{
					Debug.LogError("Could not add " + pair + ", entry already exists in " + GetType().Name + ".");
					continue;
				}

				Add(pair.Key, pair.Value);
			}
		}
		#endregion
	}
}
