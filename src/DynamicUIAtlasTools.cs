using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads a prebaked sprite atlas from the resources: its descriptor (a text asset: first line the
/// atlas width and height, then one sprite a line as "name x y width height", y from the top) and
/// its texture (the image of the same name).
/// </summary>
public static class DynamicUIAtlasTools
{
	public static bool ReadPrebakedAtlasDescriptor(string _prebakedAtlas, out List<UISpriteData> _sprites, out int _width, out int _height)
	{
		_sprites = new List<UISpriteData>();
		_width = 0;
		_height = 0;
		TextAsset descriptor = Resources.Load(_prebakedAtlas, typeof(TextAsset)) as TextAsset;
		if (descriptor == null)
		{
			return false;
		}
		string[] lines = descriptor.text.Split('\n');
		string[] size = lines[0].Split(' ');
		if (size.Length != 2 || !int.TryParse(size[0], out _width) || !int.TryParse(size[1], out _height))
		{
			return false;
		}
		for (int i = 1; i < lines.Length; i++)
		{
			string[] fields = lines[i].Trim().Split(' ');
			if (fields.Length == 1 && fields[0].Length == 0)
			{
				continue;
			}
			UISpriteData sprite = new UISpriteData();
			if (fields.Length != 5 || !int.TryParse(fields[1], out sprite.x) || !int.TryParse(fields[2], out sprite.y) || !int.TryParse(fields[3], out sprite.width) || !int.TryParse(fields[4], out sprite.height))
			{
				return false;
			}
			sprite.name = fields[0];
			_sprites.Add(sprite);
		}
		return true;
	}

	public static bool ReadPrebakedAtlasTexture(string _prebakedAtlas, out Texture2D _texture)
	{
		_texture = Resources.Load(_prebakedAtlas, typeof(Texture2D)) as Texture2D;
		return _texture != null;
	}
}
