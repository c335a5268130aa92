using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sprite atlas that starts from a prebaked atlas in the resources and takes more sprites at run
/// time (the mods' item icons): the atlas texture is then packed anew.
/// </summary>
public class DynamicUIAtlas : UIAtlas
{
	// Resource path of the prebaked atlas (see DynamicUIAtlasTools).
	public string PrebakedAtlas;

	public event Action AtlasUpdatedEv;

	// Back to the prebaked sprites and texture (none if they cannot be read).
	public void ResetAtlas()
	{
		List<UISpriteData> sprites;
		int width;
		int height;
		Texture2D atlasTexture;
		if (!DynamicUIAtlasTools.ReadPrebakedAtlasDescriptor(PrebakedAtlas, out sprites, out width, out height) || !DynamicUIAtlasTools.ReadPrebakedAtlasTexture(PrebakedAtlas, out atlasTexture))
		{
			sprites = new List<UISpriteData>();
			atlasTexture = null;
		}
		setAtlas(sprites, atlasTexture);
	}

	// Each texture becomes the sprite of its name (replacing one of that name).
	public void LoadAdditionalSprites(Dictionary<string, Texture2D> _sprites)
	{
		Texture2D current = texture as Texture2D;
		List<string> names = new List<string>();
		List<Texture2D> textures = new List<Texture2D>();
		foreach (UISpriteData sprite in spriteList)
		{
			if (current != null && !_sprites.ContainsKey(sprite.name))
			{
				Texture2D cut = new Texture2D(sprite.width, sprite.height, TextureFormat.ARGB32, false);
				cut.SetPixels(current.GetPixels(sprite.x, current.height - sprite.height - sprite.y, sprite.width, sprite.height));
				names.Add(sprite.name);
				textures.Add(cut);
			}
		}
		names.AddRange(_sprites.Keys);
		textures.AddRange(_sprites.Values);
		Texture2D atlasTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		Rect[] rects = atlasTexture.PackTextures(textures.ToArray(), 1);
		List<UISpriteData> sprites = new List<UISpriteData>();
		for (int i = 0; i < names.Count; i++)
		{
			UISpriteData sprite = new UISpriteData();
			sprite.name = names[i];
			sprite.width = textures[i].width;
			sprite.height = textures[i].height;
			sprite.x = Mathf.RoundToInt(rects[i].x * atlasTexture.width);
			sprite.y = atlasTexture.height - Mathf.RoundToInt(rects[i].y * atlasTexture.height) - sprite.height;
			sprites.Add(sprite);
		}
		setAtlas(sprites, atlasTexture);
	}

	// Compressing is for the graphics card; the atlas texture stays as it is here.
	public void Compress()
	{
	}

	private void setAtlas(List<UISpriteData> _sprites, Texture2D _texture)
	{
		spriteList = _sprites;
		if (spriteMaterial == null)
		{
			spriteMaterial = new Material((Shader)null);
		}
		spriteMaterial.mainTexture = _texture;
		if (AtlasUpdatedEv != null)
		{
			AtlasUpdatedEv();
		}
	}
}
