/*
 * A texture view backed by an NGUI UITexture. The texture comes from the layout (a Resources path)
 * or from the controller; Material is the material the texture is drawn with.
 */
using UnityEngine;

public class XUiV_Texture : XUiView
{
	private UITexture uiTexture;

	private Texture texture;

	public Material Material = new Material(Shader.Find("Unlit/Transparent Colored"));

	public XUiV_Texture(string _id)
		: base(_id)
	{
	}

	public Texture Texture
	{
		get
		{
			return texture;
		}
		set
		{
			texture = value;
			if (uiTexture != null)
			{
				uiTexture.mainTexture = value;
			}
		}
	}

	public override void InitView()
	{
		base.InitView();
		uiTexture = uiTransform.gameObject.AddComponent<UITexture>();
		uiTexture.mainTexture = texture;
	}

	public override bool ParseAttribute(string attribute, string value, XUiController _parent)
	{
		if (attribute == "texture")
		{
			Texture = Resources.Load(value, typeof(Texture)) as Texture;
			return true;
		}
		return base.ParseAttribute(attribute, value, _parent);
	}
}
