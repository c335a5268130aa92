/*
 * Presents another atlas's sprites under its own shader. Each sprite query is forwarded to
 * baseAtlas. Start gives this atlas a new material built from the shader, using the base atlas's
 * texture. When the base is a DynamicUIAtlas, its update event keeps that texture current until
 * OnDestroy unsubscribes.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAtlasShaderWrapper : UIAtlas
{
	public Shader shader;
	public UIAtlas baseAtlas;
	
	/// <summary>
	/// No material is created unless both baseAtlas and shader are assigned.
	/// </summary>
	void Start()
	{
		if (baseAtlas != null)
		{
			if (shader != null)
			{
				// create material in start because some loading / auth code initializes the old atlas material
				spriteMaterial = new Material(shader);
				spriteMaterial.mainTexture = baseAtlas.texture;
				if (baseAtlas is DynamicUIAtlas)
				{
					(baseAtlas as DynamicUIAtlas).AtlasUpdatedEv += AtlasUpdatedHandler;
				}
			}
		}
	}
	
	void OnDestroy()
	{
		if (baseAtlas is DynamicUIAtlas)
		{
			(baseAtlas as DynamicUIAtlas).AtlasUpdatedEv -= AtlasUpdatedHandler;
		}
	}
	
	void AtlasUpdatedHandler()
	{
		spriteMaterial.mainTexture = baseAtlas.texture;
	}
	
	/// <summary>
	/// These overrides read baseAtlas directly, so it must be assigned before any sprite is
	/// requested.
	/// </summary>
	public override List<UISpriteData> spriteList {
		get { return baseAtlas.spriteList; }
	}
	
	public override UISpriteData GetSprite (string name)
	{
		return baseAtlas.GetSprite(name);
	}
	
	public override void SortAlphabetically()
	{
		baseAtlas.SortAlphabetically();
	}
	
	public override BetterList<string> GetListOfSprites()
	{
		return baseAtlas.GetListOfSprites();
	}
	
	public override BetterList<string> GetListOfSprites (string match)
	{
		return baseAtlas.GetListOfSprites(match);
	}
}
