/*
 * A text view backed by an NGUI UILabel. The text and colour come from the layout (text, color,
 * justify; a text that is a localization key shows the key's text) or are set by the
 * controller; the label shows them at once.
 */
using System;
using UnityEngine;

public class XUiV_Label : XUiView
{
	private UILabel label;

	private string text = string.Empty;

	private Color color = Color.white;

	private NGUIText.Alignment alignment;

	public XUiV_Label(string _id)
		: base(_id)
	{
	}

	public UILabel Label
	{
		get
		{
			return label;
		}
	}

	public string Text
	{
		get
		{
			return text;
		}
		set
		{
			text = value ?? string.Empty;
			if (label != null)
			{
				label.text = text;
			}
		}
	}

	public Color Color
	{
		get
		{
			return color;
		}
		set
		{
			color = value;
			if (label != null)
			{
				label.color = color;
			}
		}
	}

	/// <summary>
	/// Asks for the position to be pushed to the label again on the next update.
	/// </summary>
	public bool ForcePositionUpdate
	{
		get
		{
			return isDirty;
		}
		set
		{
			isDirty = value;
		}
	}

	public override void InitView()
	{
		base.InitView();
		label = uiTransform.gameObject.AddComponent<UILabel>();
		label.text = text;
		label.color = color;
		label.alignment = alignment;
	}

	public override bool ParseAttribute(string attribute, string value, XUiController _parent)
	{
		switch (attribute)
		{
		case "text":
			// A localization key shows its text.
			Text = Localization.Get(value);
			return true;
		case "color":
			Color = ParseColor(value);
			return true;
		case "justify":
			alignment = (NGUIText.Alignment)Enum.Parse(typeof(NGUIText.Alignment), value, true);
			return true;
		default:
			return base.ParseAttribute(attribute, value, _parent);
		}
	}
}
