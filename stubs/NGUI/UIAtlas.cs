// Stands in for the NGUI library: UIAtlas, a texture holding named sprites.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;

	private List<UISpriteData> mSprites = new List<UISpriteData>();

	public virtual List<UISpriteData> spriteList
	{
		get
		{
			return this.mSprites;
		}
		set
		{
			this.mSprites = value;
		}
	}

	public Texture texture
	{
		get
		{
			return this.spriteMaterial != null ? this.spriteMaterial.mainTexture : null;
		}
	}

	/// <summary>
	/// NGUI's UIAtlas hands this lookup to its replacement atlas when one is set; this stub has no
	/// replacement and searches only its own list.
	/// </summary>
	public virtual UISpriteData GetSprite(string _name)
	{
		if (!string.IsNullOrEmpty(_name))
		{
			foreach (UISpriteData s in this.spriteList)
			{
				if (s.name == _name)
				{
					return s;
				}
			}
		}
		return null;
	}

	public virtual void SortAlphabetically()
	{
		this.spriteList.Sort((UISpriteData _a, UISpriteData _b) => _a.name.CompareTo(_b.name));
	}

	public virtual BetterList<string> GetListOfSprites()
	{
		BetterList<string> list = new BetterList<string>();
		foreach (UISpriteData s in this.spriteList)
		{
			if (s != null && !string.IsNullOrEmpty(s.name))
			{
				list.Add(s.name);
			}
		}
		return list;
	}

	// An exact name (any case) gives that sprite alone; otherwise every sprite whose name holds all the space-separated words.
	public virtual BetterList<string> GetListOfSprites(string _match)
	{
		if (string.IsNullOrEmpty(_match))
		{
			return this.GetListOfSprites();
		}
		BetterList<string> list = new BetterList<string>();
		foreach (UISpriteData s in this.spriteList)
		{
			if (s != null && !string.IsNullOrEmpty(s.name) && string.Equals(_match, s.name, StringComparison.OrdinalIgnoreCase))
			{
				list.Add(s.name);
				return list;
			}
		}
		string[] keywords = _match.ToLower().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		foreach (UISpriteData s in this.spriteList)
		{
			if (s == null || string.IsNullOrEmpty(s.name))
			{
				continue;
			}
			string lower = s.name.ToLower();
			if (Array.TrueForAll(keywords, (string _k) => lower.Contains(_k)))
			{
				list.Add(s.name);
			}
		}
		return list;
	}
}
