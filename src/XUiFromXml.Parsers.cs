/*
 * The parsers behind XUiFromXml.Load. A windows file (Data/Config/windows.xml, which a server
 * sends too) keeps each <window> by name and then has the client's own Data/Config/XUi/styles.xml
 * and controls.xml read. A styles file registers its style groups. A controls file keeps each
 * reusable control (an element whose one child is the control's layout) and builds every
 * <window_group>: the group's controller and, for each <window name="..."/>, the window's views
 * and controllers (open_in_game="true" keeps a group open while a game runs). A view element is
 * a view type (window, rect, panel, label, sprite, texture, button, grid) or the name of a
 * control; its attributes go first through the controller, then the view, and those neither
 * takes are kept as the controller's CustomAttributes. An attribute holding {field} is bound to
 * the nearest controller up the tree that overrides GetBindingValue.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;

public partial class XUiFromXml
{
	private static readonly Regex bindingField = new Regex("{([^{}]+)}");

	private static void ParseWindows(XmlFile _xmlFile)
	{
		foreach (XmlNode node in _xmlFile.XmlDoc.DocumentElement.ChildNodes)
		{
			if (node.NodeType == XmlNodeType.Element && node.Name == "window")
			{
				XUiFromXml.windowNodes[((XmlElement)node).GetAttribute("name")] = node;
			}
		}
		XUiFromXml.Load(new XmlFile(Utils.GetGameDir("Data/Config/XUi"), "styles"));
		XUiFromXml.Load(new XmlFile(Utils.GetGameDir("Data/Config/XUi"), "controls"));
	}

	private static void ParseStyles(XmlFile _xmlFile)
	{
		foreach (XmlNode node in _xmlFile.XmlDoc.DocumentElement.ChildNodes)
		{
			if (node.NodeType != XmlNodeType.Element || node.Name != "style")
			{
				continue;
			}
			XmlElement element = (XmlElement)node;
			StyleData styleData = new StyleData(element.GetAttribute("name"), element.GetAttribute("type"));
			foreach (XmlNode entry in element.ChildNodes)
			{
				if (entry.NodeType == XmlNodeType.Element)
				{
					string name = ((XmlElement)entry).GetAttribute("name");
					styleData.StyleEntries[name] = new StyleEntryData(name, ((XmlElement)entry).GetAttribute("value"));
				}
			}
		}
	}

	/// <summary>
	/// A resolution entry sets the screen heights between which the UI keeps its size.
	/// </summary>
	private static void ParseResolutions(XmlFile _xmlFile)
	{
		foreach (XmlNode node in _xmlFile.XmlDoc.DocumentElement.ChildNodes)
		{
			if (node.NodeType == XmlNodeType.Element && node.Name == "resolution")
			{
				XmlElement element = (XmlElement)node;
				XUi.SetHeightRange(int.Parse(element.GetAttribute("min_height")), int.Parse(element.GetAttribute("max_height")));
			}
		}
	}

	private static void ParseControls(XmlFile _xmlFile)
	{
		List<XmlElement> groups = new List<XmlElement>();
		foreach (XmlNode node in _xmlFile.XmlDoc.DocumentElement.ChildNodes)
		{
			if (node.NodeType != XmlNodeType.Element)
			{
				continue;
			}
			if (node.Name == "window_group")
			{
				groups.Add((XmlElement)node);
			}
			else
			{
				foreach (XmlNode layout in node.ChildNodes)
				{
					if (layout.NodeType == XmlNodeType.Element)
					{
						XUiFromXml.controllerNodes[node.Name] = layout;
						break;
					}
				}
			}
		}
		foreach (XmlElement groupElement in groups)
		{
			XUiWindowGroup windowGroup = new XUiWindowGroup(groupElement.GetAttribute("name"));
			windowGroup.Controller = XUiFromXml.CreateController(groupElement.GetAttribute("controller"));
			windowGroup.Controller.WindowGroup = windowGroup;
			if (groupElement.HasAttribute("stack_panel"))
			{
				windowGroup.UseStackPanelAlignment = bool.Parse(groupElement.GetAttribute("stack_panel"));
			}
			if (groupElement.HasAttribute("open_in_game"))
			{
				windowGroup.OpenInGame = bool.Parse(groupElement.GetAttribute("open_in_game"));
			}
			foreach (XmlNode node in groupElement.ChildNodes)
			{
				if (node.NodeType == XmlNodeType.Element && node.Name == "window")
				{
					XUiFromXml.ProcessView(XUiFromXml.windowNodes[((XmlElement)node).GetAttribute("name")], windowGroup, windowGroup.Controller);
				}
			}
			XUi.Instance.WindowGroups.Add(windowGroup);
		}
	}

	/// <summary>
	/// "BackpackWindow" or "XUiC_BackpackWindow" to a new controller; no name gives a plain one.
	/// </summary>
	private static XUiController CreateController(string _name)
	{
		if (_name == string.Empty)
		{
			return new XUiController();
		}
		if (!_name.StartsWith("XUiC_"))
		{
			_name = "XUiC_" + _name;
		}
		return (XUiController)Activator.CreateInstance(Type.GetType(_name, true));
	}

	private static XUiView CreateViewWithController(XmlNode _node, XUiController _parentController, XUiWindowGroup _windowGroup, string _id)
	{
		XmlElement element = (XmlElement)_node;
		XmlNode control;
		if (XUiFromXml.controllerNodes.TryGetValue(element.Name, out control))
		{
			// A control's layout with the attributes of the place it is used laid over it.
			XmlElement merged = (XmlElement)control.CloneNode(true);
			foreach (XmlAttribute attribute in element.Attributes)
			{
				merged.SetAttribute(attribute.Name, attribute.Value);
			}
			element = merged;
		}
		string id = element.HasAttribute("id") ? element.GetAttribute("id") : (element.HasAttribute("name") ? element.GetAttribute("name") : _id);
		if (id == string.Empty)
		{
			id = element.Name;
		}
		XUiView view = XUiFromXml.CreateView(element.Name, id);
		XUiFromXml.ProcessController(element, view, _parentController);
		view.Controller.WindowGroup = _windowGroup;
		XUiFromXml.ApplyStyle(view, element.Name, _parentController);
		if (element.HasAttribute("style"))
		{
			XUiFromXml.ApplyStyle(view, element.GetAttribute("style"), _parentController);
		}
		foreach (XmlAttribute attribute in element.Attributes)
		{
			if (attribute.Name != "id" && attribute.Name != "name" && attribute.Name != "controller" && attribute.Name != "style")
			{
				XUiFromXml.SetAttribute(view, attribute.Name, attribute.Value, _parentController);
			}
		}
		view.InitView();
		XUiV_Grid grid = view as XUiV_Grid;
		int index = 0;
		foreach (XmlNode child in element.ChildNodes)
		{
			if (child.NodeType != XmlNodeType.Element)
			{
				continue;
			}
			// A repeating grid fills each of its cells from its first child.
			int count = (grid != null && grid.RepeatContent) ? grid.Rows * grid.Columns : 1;
			for (int i = 0; i < count; i++)
			{
				XUiFromXml.CreateViewWithController(child, view.Controller, _windowGroup, (index++).ToString());
			}
			if (count > 1)
			{
				break;
			}
		}
		return view;
	}

	private static XUiView CreateView(string _type, string _id)
	{
		switch (_type)
		{
		case "window":
			return new XUiV_Window(_id);
		case "rect":
			return new XUiV_Rect(_id);
		case "panel":
			return new XUiV_Panel(_id);
		case "label":
			return new XUiV_Label(_id);
		case "sprite":
			return new XUiV_Sprite(_id);
		case "texture":
			return new XUiV_Texture(_id);
		case "button":
			return new XUiV_Button(_id);
		case "grid":
			return new XUiV_Grid(_id);
		default:
			throw new Exception("[XUi] Unknown view or control: " + _type);
		}
	}

	private static void ApplyStyle(XUiView _view, string _key, XUiController _parent)
	{
		StyleData styleData;
		if (XUiFromXml.styles.TryGetValue(_key, out styleData))
		{
			foreach (StyleEntryData entry in styleData.StyleEntries.Values)
			{
				XUiFromXml.SetAttribute(_view, entry.Name, entry.Value, _parent);
			}
		}
	}

	private static void SetAttribute(XUiView _view, string _name, string _value, XUiController _parent)
	{
		MatchCollection fields = XUiFromXml.bindingField.Matches(_value);
		if (fields.Count > 0)
		{
			XUiController owner = _view.Controller;
			while (owner != null && owner.GetType().GetMethod("GetBindingValue").DeclaringType == typeof(XUiController))
			{
				owner = owner.Parent;
			}
			// Without an owner the attribute keeps its default.
			if (owner != null)
			{
				List<BindingItem> siblings = new List<BindingItem>();
				foreach (Match field in fields)
				{
					owner.AddBinding(new BindingItem(field.Groups[1].Value, _view, _name, _value, siblings));
				}
			}
			return;
		}
		if (!_view.Controller.ParseAttribute(_name, _value, _parent))
		{
			_view.Controller.CustomAttributes[_name] = _value;
		}
	}
}
