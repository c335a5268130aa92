/*
 * An atlas sprite view backed by an NGUI UISprite: sprite name, colour and fill amount, from the
 * layout (sprite, color, fill) or set by the controller.
 */
using UnityEngine;

public class XUiV_Sprite : XUiView
{
	protected UISprite sprite;

	protected string spriteName = string.Empty;

	protected Color color = Color.white;

	protected float fill = 1f;

	public XUiV_Sprite(string _id)
		: base(_id)
	{
	}

	public string SpriteName
	{
		get
		{
			return spriteName;
		}
		set
		{
			spriteName = value;
			if (sprite != null)
			{
				sprite.spriteName = value;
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
			if (sprite != null)
			{
				sprite.color = value;
			}
		}
	}

	public float Fill
	{
		get
		{
			return fill;
		}
		set
		{
			fill = value;
			if (sprite != null)
			{
				sprite.fillAmount = value;
			}
		}
	}

	public override void InitView()
	{
		base.InitView();
		sprite = uiTransform.gameObject.AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		sprite.color = color;
		sprite.fillAmount = fill;
	}

	public override bool ParseAttribute(string attribute, string value, XUiController _parent)
	{
		switch (attribute)
		{
		case "sprite":
			SpriteName = value;
			return true;
		case "color":
			Color = ParseColor(value);
			return true;
		case "fill":
			Fill = Utils.ParseFloat(value);
			return true;
		default:
			return base.ParseAttribute(attribute, value, _parent);
		}
	}
}
