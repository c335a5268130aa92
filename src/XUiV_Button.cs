/*
 * A pressable sprite: it shows its default sprite and colour, or the selected ones while Selected
 * is set (selected_sprite, selected_color), and listens to presses from the start.
 */
using UnityEngine;

/// <summary>
/// A sprite that acts as a button, switching between its default sprite and colour and its selected
/// ones as Selected changes. ParseAttribute reads the layout attributes, and SetDefaults turns on
/// press and hover events.
/// </summary>
public class XUiV_Button : XUiV_Sprite
{
	private string defaultSpriteName = string.Empty;

	private string selectedSpriteName;

	private Color defaultColor = Color.white;

	private Color selectedColor = Color.white;

	private bool selected;

	public XUiV_Button(string _id)
		: base(_id)
	{
	}

	public string DefaultSpriteName
	{
		get
		{
			return defaultSpriteName;
		}
	}

	public bool Selected
	{
		get
		{
			return selected;
		}
		set
		{
			selected = value;
			// Without a selected_sprite the default sprite stays even when selected, while the
			// colour always switches, and selectedColor is white until set.
			SpriteName = (selected && selectedSpriteName != null) ? selectedSpriteName : defaultSpriteName;
			Color = selected ? selectedColor : defaultColor;
		}
	}

	public override void SetDefaults(XUiController _parent)
	{
		base.SetDefaults(_parent);
		EventOnPress = true;
		EventOnHover = true;
	}

	public override bool ParseAttribute(string attribute, string value, XUiController _parent)
	{
		switch (attribute)
		{
		case "sprite":
			defaultSpriteName = value;
			SpriteName = value;
			return true;
		case "color":
			defaultColor = ParseColor(value);
			Color = defaultColor;
			return true;
		case "selected_sprite":
			// Only stored here; it shows the next time Selected is set, so a "selected" attribute
			// that comes before it keeps the default sprite.
			selectedSpriteName = value;
			return true;
		case "selected_color":
			selectedColor = ParseColor(value);
			return true;
		case "selected":
			// This goes through the property, so the sprite and colour used are those parsed
			// before this attribute.
			Selected = bool.Parse(value);
			return true;
		default:
			return base.ParseAttribute(attribute, value, _parent);
		}
	}
}
