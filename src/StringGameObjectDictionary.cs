using System;
using UnityEngine;
using Utilities;

/// <summary>
/// A serializable name-to-GameObject dictionary, such as the anchors a character is built on.
/// </summary>
[Serializable]
public class StringGameObjectDictionary : EditableSerializableDictionary<string, GameObject, SerializableKeyValuePair<string, GameObject>>
{
}
