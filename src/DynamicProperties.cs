/*
 * The free-form properties of a config entry: <property name="..." value="..." param1="..."
 * param2="..."/> elements, and <property class="..."> groups holding properties of their own
 * (e.g. an item's Action0). Values gives null for a name that is not set.
 */
using System.Collections.Generic;
using System.Xml;

public class DynamicProperties
{
	public class Table : Dictionary<string, string>
	{
		public new string this[string _key]
		{
			get
			{
				string value;
				return this.TryGetValue(_key, out value) ? value : null;
			}
			set
			{
				base[_key] = value;
			}
		}
	}

	public Table Values = new Table();

	public Table Params1 = new Table();

	public Table Params2 = new Table();

	public Dictionary<string, DynamicProperties> Classes = new Dictionary<string, DynamicProperties>();

	/// <summary>
	/// Reads one property element into the table.
	/// </summary>
	public void Add(XmlElement _elem)
	{
		if (_elem.HasAttribute("class"))
		{
			DynamicProperties sub = new DynamicProperties();
			foreach (XmlNode node in _elem.ChildNodes)
			{
				if (node.NodeType == XmlNodeType.Element && node.Name == "property")
				{
					sub.Add((XmlElement)node);
				}
			}
			this.Classes[_elem.GetAttribute("class")] = sub;
			return;
		}
		string name = _elem.GetAttribute("name");
		this.Values[name] = _elem.GetAttribute("value");
		if (_elem.HasAttribute("param1"))
		{
			this.Params1[name] = _elem.GetAttribute("param1");
		}
		if (_elem.HasAttribute("param2"))
		{
			this.Params2[name] = _elem.GetAttribute("param2");
		}
	}

	/// <summary>
	/// Reads every property child of a config element.
	/// </summary>
	public static DynamicProperties Parse(XmlElement _parent)
	{
		DynamicProperties props = new DynamicProperties();
		foreach (XmlNode node in _parent.ChildNodes)
		{
			if (node.NodeType == XmlNodeType.Element && node.Name == "property")
			{
				props.Add((XmlElement)node);
			}
		}
		return props;
	}

	public string GetString(string _name, string _default)
	{
		return this.Values[_name] ?? _default;
	}

	public int GetInt(string _name, int _default)
	{
		string value = this.Values[_name];
		return (value != null) ? int.Parse(value) : _default;
	}

	public float GetFloat(string _name, float _default)
	{
		string value = this.Values[_name];
		return (value != null) ? Utils.ParseFloat(value) : _default;
	}

	public bool GetBool(string _name, bool _default)
	{
		string value = this.Values[_name];
		return (value != null) ? bool.Parse(value) : _default;
	}
}
