using System.Collections;
using System.Security;

namespace TelraTia.Extensions
{
	/// <summary>
	/// Lookups on the XML elements the data files are read into.
	/// </summary>
	public static class SecurityElementExtensions
	{
		#region Public methods
		/// <summary>
		/// The direct children of the element with the given tag, in document order; an empty list
		/// when there are none.
		/// </summary>
		public static ArrayList GetElementsByTagName(this SecurityElement element, string tag)
		{
			ArrayList elements = new ArrayList();

			if (element.Children != null)
			{
				foreach (SecurityElement child in element.Children)
				{
					if (child.Tag == tag)
					{
						elements.Add(child);
					}
				}
			}

			return elements;
		}

		/// <summary>
		/// True when the element carries every one of the named attributes.
		/// </summary>
		public static bool HasAttributes(this SecurityElement element, params string[] attributeNames)
		{
			if (element.Attributes == null)
			{
				return attributeNames.Length == 0;
			}

			foreach (string attributeName in attributeNames)
			{
				if (!element.Attributes.ContainsKey(attributeName))
				{
					return false;
				}
			}

			return true;
		}
		#endregion
	}
}
