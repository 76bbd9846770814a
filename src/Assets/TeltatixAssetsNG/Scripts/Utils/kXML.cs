using System.Collections.Generic;
using System.Xml;

/**
* kXML: parses an XML text into XMLNode elements.
*/
public static class kXML
{
	// Parse: the root element, or null when the text is empty or not well-formed XML
	public static XMLNode Parse(string _text)
	{
		if (string.IsNullOrEmpty(_text))
			return null;

		XmlDocument document = new XmlDocument();
		try
		{
			document.LoadXml(_text.Trim('\uFEFF', ' ', '\t', '\r', '\n'));
		}
		catch (XmlException)
		{
			return null;
		}

		return document.DocumentElement != null ? ToNode(document.DocumentElement) : null;
	}


	private static XMLNode ToNode(XmlElement _element)
	{
		XMLNode node = new XMLNode();
		List<XMLNode> children = new List<XMLNode>();

		foreach (XmlAttribute attribute in _element.Attributes)
			node.attributes[attribute.Name] = attribute.Value;

		foreach (XmlNode child in _element.ChildNodes)
			if (child is XmlElement)
				children.Add(ToNode((XmlElement)child));

		node.children = children.ToArray();
		return node;
	}
}
