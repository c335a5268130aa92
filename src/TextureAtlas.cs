/*
 * The textures of one mesh kind (blocks, terrain, models...) and the uv entries that name their
 * source textures. Nothing is drawn here, so the base load reads no textures.
 */
using UnityEngine;

public class TextureAtlas
{
	public struct UvMapping
	{
		public string textureName;
	}

	public UvMapping[] uvMapping = new UvMapping[0];

	public Texture diffuseTexture;

	public Texture normalTexture;

	public Texture maskTexture;

	public Texture maskNormalTexture;

	public Texture emissionTexture;

	public Texture specularTexture;

	public Texture heightTexture;

	public Texture occlusionTexture;

	public bool bDestroyTextures = true;

	public virtual bool LoadTextureAtlas(int _idx, MeshDescriptionCollection _tac, bool _bLoadTextures)
	{
		return true;
	}

	public virtual void Cleanup()
	{
	}
}
