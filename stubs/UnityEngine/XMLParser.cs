// Stand-in for XMLParser/XMLNode, a community XML script for Unity (outside code): parses with
// System.Xml and answers the path queries that src makes, GetValue("a>0>b>1>@attr") for an
// attribute and ">_text" for an element's text, null where the path leads nowhere.
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

public class XMLParser
{
	public XMLNode Parse(string content)
	{
		// Several top-level elements may stand side by side, so the text is read as a fragment.
		XmlDocumentFragment fragment = new XmlDocument().CreateDocumentFragment();
		fragment.InnerXml = Regex.Replace(content, @"^\s*<\?xml[^>]*\?>", "");
		return new XMLNode(fragment);
	}
}

public class XMLNode
{
	XmlNode node;
	internal XMLNode(XmlNode node) { this.node = node; }

	/// <summary>Each name is followed by the index among the children of that name; "@a" is an attribute, "_text" the text.</summary>
	public string GetValue(string path)
	{
		string[] parts = path.Split('>');
		XmlNode n = node;
		for (int i = 0; i < parts.Length; i++)
		{
			string p = parts[i];
			if (n == null) return null;
			if (p.StartsWith("@"))
			{
				XmlAttribute a = n.Attributes == null ? null : n.Attributes[p.Substring(1)];
				return a == null ? null : a.Value;
			}
			if (p == "_text") return n.InnerText;
			int index = 0;
			if (i + 1 < parts.Length && int.TryParse(parts[i + 1], out index)) i++;
			n = n.ChildNodes.Cast<XmlNode>().Where(c => c.NodeType == XmlNodeType.Element && c.Name == p).ElementAtOrDefault(index);
		}
		return n == null ? null : n.InnerText;
	}
}
