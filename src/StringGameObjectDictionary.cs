using System;
using UnityEngine;
using Utilities;

/// <summary>
/// A serializable name-to-GameObject dictionary, such as the anchors a character is built on.
/// </summary>
[Serializable]
public class StringGameObjectDictionary : EditableSerializableDictionary<string, GameObject, StringGameObjectDictionary.StringGameObjectPair>
{
	/// <summary>
	/// The entry type: the engine serializes no generic class, so the list's entries need one of
	/// their own.
	/// </summary>
	[Serializable]
	public class StringGameObjectPair : SerializableKeyValuePair<string, GameObject>
	{
	}
}
