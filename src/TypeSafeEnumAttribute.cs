using System;
using UnityEngine;

/// <summary>
/// Marks a string field as holding the name of a value of the given TypeSafeEnum class.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class TypeSafeEnumAttribute : PropertyAttribute
{
	#region Properties
	/// <summary>
	/// The TypeSafeEnum class whose value names the field may hold.
	/// </summary>
	public Type EnumType { get; private set; }
	#endregion

	public TypeSafeEnumAttribute(Type enumType)
	{
		EnumType = enumType;
	}
}
