using System.Collections.Generic;

namespace Code.SharedResources
{
	/// <summary>
	/// Extension methods on the parameter dictionaries views receive.
	/// </summary>
	public static class DictionaryExtensions
	{
		/// <summary>
		/// The value under the key when there is one of type T, else null (no key, a null value or
		/// a value of another type).
		/// </summary>
		public static T GetOrNull<T>(this Dictionary<string, object> dictionary, string key) where T : class
		{
			object value;
			if (dictionary == null || key == null || !dictionary.TryGetValue(key, out value))
			{
				return null;
			}

			return value as T;
		}
	}
}
