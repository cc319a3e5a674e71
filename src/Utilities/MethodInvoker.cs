using System;
using System.Collections.Generic;
using System.Reflection;

namespace Utilities
{
	/// <summary>
	/// Calls methods by naming convention, so a class (or a partial part of one) hooks into a step
	/// of its base class by giving a method a name containing an agreed word.
	/// </summary>
	public static class MethodInvoker
	{
		#region Public methods
		/// <summary>
		/// Calls, on the target, every instance method (public or not, declared on its runtime type
		/// or any base type) whose name contains the given text and whose parameters take the given
		/// arguments. An overridden method is called once, through its override. Property accessors
		/// and compiler-generated methods are left out.
		/// </summary>
		/// <param name="target">The object whose methods are called.</param>
		/// <param name="nameContaining">Text the method names must contain.</param>
		/// <param name="parameters">Arguments passed to each method.</param>
		public static void CallMethodWithNameContaining<T>(T target, string nameContaining, params object[] parameters)
		{
			if (target == null)
			{
				return;
			}

			if (parameters == null)
			{
				parameters = new object[0];
			}

			HashSet<MethodInfo> calledDefinitions = new HashSet<MethodInfo>();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

			for (Type type = target.GetType(); type != null && type != typeof(object); type = type.BaseType)
			{
				foreach (MethodInfo method in type.GetMethods(flags))
				{
					// Property accessors and compiler-made methods (lambdas, iterators) are not hooks.
					if (method.IsSpecialName || method.IsGenericMethodDefinition || method.Name.StartsWith("<") ||
					    !method.Name.Contains(nameContaining))
					{
						continue;
					}

					// Overrides share their base definition: only the most derived one is called.
					if (!calledDefinitions.Add(method.GetBaseDefinition()))
					{
						continue;
					}

					if (AcceptsArguments(method, parameters))
					{
						method.Invoke(target, parameters);
					}
				}
			}
		}
		#endregion

		#region Private methods
		private static bool AcceptsArguments(MethodInfo method, object[] arguments)
		{
			ParameterInfo[] methodParameters = method.GetParameters();
			if (methodParameters.Length != arguments.Length)
			{
				return false;
			}

			for (int i = 0; i < methodParameters.Length; i++)
			{
				Type parameterType = methodParameters[i].ParameterType;
				if (arguments[i] == null)
				{
					if (parameterType.IsValueType && Nullable.GetUnderlyingType(parameterType) == null)
					{
						return false;
					}
				}
				else if (!parameterType.IsInstanceOfType(arguments[i]))
				{
					return false;
				}
			}

			return true;
		}
		#endregion
	}
}
