/*
 * The scene object listing the chunk mesh kinds. Without meshes set, it has the opaque blocks,
 * the water and the terrain, none of them with textures.
 */
using UnityEngine;

public class MeshDescriptionCollection : MonoBehaviour
{
	public MeshDescription[] meshes;

	private void Awake()
	{
		if (this.meshes == null)
		{
			this.meshes = new MeshDescription[]
			{
				new MeshDescription("opaque", MeshDescription.MeshType.Standard, "TextureAtlasBlocks", "Blocks/Opaque"),
				new MeshDescription("water", MeshDescription.MeshType.Standard, "TextureAtlas", "Blocks/Water"),
				new MeshDescription("terrain", MeshDescription.MeshType.Terrain, "TextureAtlasTerrain", "Blocks/Terrain")
			};
		}
	}
}
