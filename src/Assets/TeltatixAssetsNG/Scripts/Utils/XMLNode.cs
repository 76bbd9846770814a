using System.Collections.Generic;

/**
* XMLNode: one element of a parsed XML text: its attributes and its child elements in order.
*/
[System.Serializable]
public class XMLNode
{
	public XMLNode[] children = new XMLNode[0];
	public Dictionary<string, string> attributes = new Dictionary<string, string>();


	public virtual bool HasAttribute(string _name)
	{
		return _name != null && attributes.ContainsKey(_name);
	}
}
