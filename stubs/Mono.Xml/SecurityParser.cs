// Stands in for Mono.Xml.SecurityParser, the engine's small XML reader that builds a
// System.Security.SecurityElement tree. Parsing is handed on to System.Xml
// (SecurityElement.FromString returns null on .NET, so it cannot be used).
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Xml;

namespace Mono.Xml
{
	/// <summary>
	/// Reads an XML document into a SecurityElement tree. Attribute values and text are stored
	/// escaped, so SecurityElement.Attribute and Text hand back the original characters.
	/// </summary>
	public class SecurityParser
	{
		#region Fields
		private SecurityElement m_Root;
		#endregion

		#region Public Methods
		/// <summary>
		/// Parses the document; throws XmlException on malformed XML, as the original throws on
		/// a parse error.
		/// </summary>
		public void LoadXml(string xml)
		{
			m_Root = null;
			Stack<SecurityElement> stack = new Stack<SecurityElement>();

			XmlReaderSettings settings = new XmlReaderSettings
			{
				IgnoreComments = true,
				IgnoreProcessingInstructions = true,
				IgnoreWhitespace = true,
				DtdProcessing = DtdProcessing.Ignore,
			};

			using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
			{
				while (reader.Read())
				{
					switch (reader.NodeType)
					{
						case XmlNodeType.Element:
							SecurityElement element = new SecurityElement(reader.Name);
							bool isEmpty = reader.IsEmptyElement;
							if (reader.MoveToFirstAttribute())
							{
								do
								{
									element.AddAttribute(reader.Name, SecurityElement.Escape(reader.Value));
								}
								while (reader.MoveToNextAttribute());
								reader.MoveToElement();
							}

							if (stack.Count == 0)
							{
								m_Root = element;
							}
							else
							{
								stack.Peek().AddChild(element);
							}

							if (!isEmpty)
							{
								stack.Push(element);
							}
							break;
						case XmlNodeType.EndElement:
							stack.Pop();
							break;
						case XmlNodeType.Text:
						case XmlNodeType.CDATA:
						case XmlNodeType.SignificantWhitespace:
							if (stack.Count > 0)
							{
								SecurityElement current = stack.Peek();
								current.Text = SecurityElement.Escape(current.Text + reader.Value);
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// The root element of the last document loaded, or null before any.
		/// </summary>
		public SecurityElement ToXml()
		{
			return m_Root;
		}
		#endregion
	}
}
