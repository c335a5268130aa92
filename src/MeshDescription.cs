/*
 * One kind of chunk mesh (opaque blocks, water, terrain, ...): its texture atlas class, the
 * shader of its material and, for external models, their metadata. meshes holds them by index as
 * the world draws them.
 */
using UnityEngine;

public class MeshDescription
{
	public enum MeshType
	{
		Standard,
		Ext3dModel,
		Terrain
	}

	public const int MESH_OPAQUE = 0;

	public const int MESH_WATER = 1;

	public static MeshDescription[] meshes = new MeshDescription[0];

	public static bool bDebugStability;

	public string Name;

	public MeshType meshType;

	public string TextureAtlasClass = "TextureAtlas";

	public string ShaderName;

	public TextAsset MetaData;

	public Material material;

	public TextureAtlas textureAtlas;

	public int index;

	public MeshDescription(string _name, MeshType _meshType, string _textureAtlasClass, string _shaderName)
	{
		this.Name = _name;
		this.meshType = _meshType;
		this.TextureAtlasClass = _textureAtlasClass;
		this.ShaderName = _shaderName;
	}

	public void Init(int _index, TextureAtlas _textureAtlas)
	{
		this.index = _index;
		this.textureAtlas = _textureAtlas;
		this.material = new Material(Shader.Find(this.ShaderName));
	}

	public static void Cleanup()
	{
		MeshDescription.meshes = new MeshDescription[0];
	}

	/// <summary>
	/// Draws all but the water with the shader that shows stability, or back with their own.
	/// </summary>
	public static void SetDebugStabilityShader(bool _on)
	{
		MeshDescription.bDebugStability = _on;
		foreach (MeshDescription mesh in MeshDescription.meshes)
		{
			if (mesh.index != MESH_WATER && mesh.material != null)
			{
				mesh.material.shader = Shader.Find(_on ? "Debug/Stability" : mesh.ShaderName);
			}
		}
	}

	/// <summary>
	/// Sets the quality level of the given water mesh (null: the world's water mesh).
	/// </summary>
	public static void SetWaterQuality(MeshDescription _water, int _quality)
	{
		if (_water == null && MeshDescription.meshes.Length > MESH_WATER)
		{
			_water = MeshDescription.meshes[MESH_WATER];
		}
		if (_water != null && _water.material != null)
		{
			_water.material.SetFloat("_Quality", _quality);
		}
	}
}
