/*
 * Block texture atlas whose Cleanup releases each of the eight atlas maps it holds, alongside two
 * private records that describe colour-filled rectangles and per-source textures. Cleanup unloads
 * every map that is set and then nulls the field, so a second call finds nothing left to unload.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class TextureAtlasBlocks : TextureAtlas
{
	private static int textureBorder = 16;

	public override void Cleanup()
	{
		// Each map is released through Resources.UnloadAsset, which frees the asset's memory
		// without destroying the object, and the field is then cleared so the atlas no longer
		// refers to it.
		if (this.diffuseTexture != null)
		{
			Resources.UnloadAsset(this.diffuseTexture);
			this.diffuseTexture = null;
		}
		if (this.normalTexture != null)
		{
			Resources.UnloadAsset(this.normalTexture);
			this.normalTexture = null;
		}
		if (this.maskTexture != null)
		{
			Resources.UnloadAsset(this.maskTexture);
			this.maskTexture = null;
		}
		if (this.maskNormalTexture != null)
		{
			Resources.UnloadAsset(this.maskNormalTexture);
			this.maskNormalTexture = null;
		}
		if (this.emissionTexture != null)
		{
			Resources.UnloadAsset(this.emissionTexture);
			this.emissionTexture = null;
		}
		if (this.specularTexture != null)
		{
			Resources.UnloadAsset(this.specularTexture);
			this.specularTexture = null;
		}
		if (this.heightTexture != null)
		{
			Resources.UnloadAsset(this.heightTexture);
			this.heightTexture = null;
		}
		if (this.occlusionTexture != null)
		{
			Resources.UnloadAsset(this.occlusionTexture);
			this.occlusionTexture = null;
		}
	}

	/// <summary>
	/// One solid-colour rectangle: its position X, Y, its size Width × Height, an offset, and the
	/// uv index it is tied to. ToString prints all of these except Color.
	/// </summary>
	private struct FillColor
	{
		public int X;

		public int Y;

		public int Width;

		public int Height;

		public int OffsetX;

		public int OffsetY;

		public int UvIndex;

		public Color Color;

		public FillColor(int _x, int _y, int _w, int _h, int _offsetX, int _offsetY, int _uvIndex, Color _color)
		{
			this.X = _x;
			this.Y = _y;
			this.Width = _w;
			this.Height = _h;
			this.OffsetX = _offsetX;
			this.OffsetY = _offsetY;
			this.UvIndex = _uvIndex;
			this.Color = _color;
		}

		public override string ToString()
		{
			return "[x=" + this.X + ",y=" + this.Y + ",w=" + this.Width + ",h=" + this.Height + ",offX=" + this.OffsetX + ",offY=" + this.OffsetY + ",uvIdx=" + this.UvIndex;
		}
	}

	/// <summary>
	/// Per-source record that groups the colour fills belonging to one file with that file's
	/// diffuse, normal, height, metallic, smoothness and occlusion textures, its size and a minimum
	/// colour.
	/// </summary>
	private class Col
	{
		public List<TextureAtlasBlocks.FillColor> Colors = new List<TextureAtlasBlocks.FillColor>();

		public string File;

		public Texture2D DiffuseTex;

		public Texture2D NormalTex;

		public Texture2D HeightTex;

		public Texture2D MetallicTex;

		public Texture2D SmoothnessTex;

		public Texture2D OcclusionTex;

		public int SizeX;

		public int SizeY;

		public Color MinColor;

		public override string ToString()
		{
			// Lists the diffuse and normal textures and the fill count, then writes one line per
			// fill.
			string str = "DiffuseTex=" + this.DiffuseTex + ", NormalTex=" + this.NormalTex + ", colorA.cnt=" + this.Colors.Count + " - \n";
			foreach (TextureAtlasBlocks.FillColor color in this.Colors)
			{
				str = str + color + " - \n";
			}
			return str;
		}
	}
}
