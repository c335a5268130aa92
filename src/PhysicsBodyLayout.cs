/*
 * The colliders of one body kind from physics_bodies.xml: its name and, per collider, its
 * attributes in file order, so that the layouts can be written back as they were read.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

public class PhysicsBodyLayout
{
	public static List<PhysicsBodyLayout> BodyLayouts = new List<PhysicsBodyLayout>();

	public string Name;

	public List<List<KeyValuePair<string, string>>> Colliders = new List<List<KeyValuePair<string, string>>>();

	public static void Reset()
	{
		PhysicsBodyLayout.BodyLayouts.Clear();
	}

	/// <summary>
	/// Reads a <body name=".."> element with its <collider .../> children.
	/// </summary>
	public static PhysicsBodyLayout Read(XmlElement _body)
	{
		PhysicsBodyLayout layout = new PhysicsBodyLayout();
		layout.Name = _body.GetAttribute("name");
		foreach (XmlNode node in _body.ChildNodes)
		{
			if (node.NodeType == XmlNodeType.Element && node.Name == "collider")
			{
				List<KeyValuePair<string, string>> attributes = new List<KeyValuePair<string, string>>();
				foreach (XmlAttribute attribute in node.Attributes)
				{
					attributes.Add(new KeyValuePair<string, string>(attribute.Name, attribute.Value));
				}
				layout.Colliders.Add(attributes);
			}
		}
		return layout;
	}

	public void Write(StreamWriter _sw, int _indent)
	{
		string tabs = new string('\t', _indent);
		_sw.WriteLine(tabs + "<body name=\"" + SecurityElementEscape(this.Name) + "\">");
		foreach (List<KeyValuePair<string, string>> collider in this.Colliders)
		{
			_sw.Write(tabs + "\t<collider");
			foreach (KeyValuePair<string, string> pair in collider)
			{
				_sw.Write(" " + pair.Key + "=\"" + SecurityElementEscape(pair.Value) + "\"");
			}
			_sw.WriteLine("/>");
		}
		_sw.WriteLine(tabs + "</body>");
	}

	private static string SecurityElementEscape(string _s)
	{
		return System.Security.SecurityElement.Escape(_s);
	}
}
