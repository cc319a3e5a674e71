using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Base of enum-like classes whose values are public static readonly fields of the derived class.
/// A value's name is its field name, and a derived class's implicit conversion from string hands
/// the name to ImplicitOperator to get the field back.
/// </summary>
public abstract class TypeSafeEnum
{
	#region Private fields
	/// <summary>
	/// Every value found so far, by field name.
	/// </summary>
	private static Dictionary<string, TypeSafeEnum> m_ValuesByName;
	private static readonly object m_Lock = new object();

	private string m_Name;
	#endregion

	#region Protected methods
	/// <summary>
	/// The value held by the public static field of that name in a TypeSafeEnum class, or null
	/// when there is none.
	/// </summary>
	protected static TypeSafeEnum ImplicitOperator(string value)
	{
		if (value == null)
		{
			return null;
		}

		TypeSafeEnum enumValue;
		GetValuesByName().TryGetValue(value, out enumValue);
		return enumValue;
	}
	#endregion

	/// <summary>
	/// The name of the static field holding this value.
	/// </summary>
	public override string ToString()
	{
		if (m_Name == null)
		{
			// Reading the fields names every value.
			GetValuesByName();
		}

		return m_Name;
	}

	#region Private methods
	/// <summary>
	/// Reads the public static fields of every TypeSafeEnum class in the loaded assemblies once; a
	/// name used by two classes keeps the first value found.
	/// </summary>
	private static Dictionary<string, TypeSafeEnum> GetValuesByName()
	{
		lock (m_Lock)
		{
			if (m_ValuesByName == null)
			{
				Dictionary<string, TypeSafeEnum> valuesByName = new Dictionary<string, TypeSafeEnum>();
				Assembly baseAssembly = typeof(TypeSafeEnum).Assembly;
				string baseAssemblyName = baseAssembly.GetName().Name;
				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					// Only this assembly and those built against it can hold TypeSafeEnum classes.
					if (assembly != baseAssembly && !Array.Exists(assembly.GetReferencedAssemblies(), name => name.Name == baseAssemblyName))
					{
						continue;
					}

					Type[] types;
					try
					{
						types = assembly.GetTypes();
					}
					catch (ReflectionTypeLoadException exception)
					{
						types = exception.Types;
					}

					foreach (Type type in types)
					{
						if (type == null || !type.IsSubclassOf(typeof(TypeSafeEnum)))
						{
							continue;
						}

						foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
						{
							TypeSafeEnum fieldValue = field.GetValue(null) as TypeSafeEnum;
							if (fieldValue != null && !valuesByName.ContainsKey(field.Name))
							{
								fieldValue.m_Name = field.Name;
								valuesByName.Add(field.Name, fieldValue);
							}
						}
					}
				}

				m_ValuesByName = valuesByName;
			}

			return m_ValuesByName;
		}
	}
	#endregion
}
