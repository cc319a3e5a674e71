using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utilities
{
	/// <summary>
	/// A dictionary edited and serialized as a list of key/value entries: OnAfterDeserialize
	/// rebuilds the dictionary from the list.
	/// </summary>
	[Serializable]
	public class EditableSerializableDictionary<TKey, TValue, TPair> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
		where TPair : SerializableKeyValuePair<TKey, TValue>
	{
		#region Serialized fields
		[SerializeField]
		protected List<TPair> m_KeyValuePairList = new List<TPair>();
		#endregion

		#region Serialization
		/// <summary>
		/// The edited list is what is serialized, as it stands: the dictionary is only rebuilt from it.
		/// </summary>
		public void OnBeforeSerialize()
		{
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
