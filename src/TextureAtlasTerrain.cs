/*
 * Terrain atlas that, after the block atlas load succeeds, holds one diffuse, one normal and one
 * specular texture per uv mapping entry, all fetched from the Terrain asset bundle. Cleanup
 * releases the base maps first and then each entry of these arrays.
 */
using UnityEngine;
using System;

public class TextureAtlasTerrain : TextureAtlasBlocks
{
	public Texture2D[] diffuse;

	public Texture2D[] normal;

	public Texture2D[] specular;

	public TextureAtlasTerrain()
	{
		bDestroyTextures = false;
	}

	public override bool LoadTextureAtlas(int _idx, MeshDescriptionCollection _tac, bool _bLoadTextures)
	{
		bool loaded = base.LoadTextureAtlas(_idx, _tac, _bLoadTextures);
		if (loaded)
		{
			// The arrays are sized to uvMapping even when textures are not loaded, leaving their
			// entries null. Cleanup skips null arrays and null entries.
			this.diffuse = new Texture2D[this.uvMapping.Length];
			this.normal = new Texture2D[this.uvMapping.Length];
			this.specular = new Texture2D[this.uvMapping.Length];
			if (_bLoadTextures)
			{
				for (int i = 0; i < this.uvMapping.Length; i++)
				{
					if (this.uvMapping[i].textureName != null)
					{
						// Companion names are built from the diffuse name: for stone.png, the
						// normal is stone_n.png and the specular is stone_specgloss.png.
						string path = Utils.RemoveFileExtension(this.uvMapping[i].textureName);
						string fileExtension = Utils.GetFileExtension(this.uvMapping[i].textureName);
						this.diffuse[i] = (AssetBundleManager.Instance.GetObject("Terrain", uvMapping[i].textureName) as Texture2D);
						// A missing diffuse or normal texture aborts the load with an exception,
						// while a missing specular texture is allowed and left null.
						if (this.diffuse[i] == null)
						{
							throw new Exception("Could not load xxx(Asset bundle:Terrain, path:" + this.uvMapping[i].textureName + ").");
						}
						this.normal[i] = (AssetBundleManager.Instance.GetObject("Terrain", path + "_n." + fileExtension) as Texture2D);
						if (this.normal[i] == null)
						{
							throw new Exception("Could not load " + path + "_n." + fileExtension + ").");
						}
						this.specular[i] = (AssetBundleManager.Instance.GetObject("Terrain", path + "_specgloss." + fileExtension) as Texture2D);
					}
				}
			}
		}
		return loaded;
	}

	public override void Cleanup()
	{
		base.Cleanup();
		for (int i = 0; this.diffuse != null && i < this.diffuse.Length; i++)
		{
			if (this.diffuse[i] != null)
			{
				Resources.UnloadAsset(this.diffuse[i]);
			}
		}
		for (int i = 0; this.normal != null && i < this.normal.Length; i++)
		{
			if (this.normal[i] != null)
			{
				Resources.UnloadAsset(this.normal[i]);
			}
		}
		for (int i = 0; this.specular != null && i < this.specular.Length; i++)
		{
			// Specular entries may be null and are skipped.
			if (this.specular[i] != null)
			{
				Resources.UnloadAsset(this.specular[i]);
			}
		}
	}
}
