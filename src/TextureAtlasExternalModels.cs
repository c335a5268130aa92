/*
 * Loads an external-model atlas by first reading named meshes from the entry's binary metadata and
 * then running the base atlas load. Any exception is logged with its stack trace and reported as
 * false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class TextureAtlasExternalModels : TextureAtlas
{
	public Dictionary<string, VoxelMeshExt3dModel> Meshes = new Dictionary<string, VoxelMeshExt3dModel>();

	public override bool LoadTextureAtlas(int _idx, MeshDescriptionCollection _tac, bool _bLoadTextures)
	{
		try
		{
			// The metadata holds a uint count, then for each mesh a length-prefixed string key
			// followed by the data that VoxelMeshExt3dModel.Read consumes.
			TextAsset metaData = _tac.meshes[_idx].MetaData;
			Stream stream = new MemoryStream(metaData.bytes);
			BinaryReader binaryReader = new BinaryReader(stream);
			uint meshCount = binaryReader.ReadUInt32();
			for (int i = 0; i < meshCount; i++)
			{
				string key = binaryReader.ReadString();
				VoxelMeshExt3dModel voxelMeshExt3dModel = (VoxelMeshExt3dModel)VoxelMesh.Create(_idx, _tac.meshes[_idx].meshType);
				voxelMeshExt3dModel.Read(binaryReader);
				// A repeated key replaces the earlier mesh.
				this.Meshes[key] = voxelMeshExt3dModel;
			}
			stream.Close();
			// The base load's result is not checked; true is returned once the metadata has been
			// read without an exception.
			base.LoadTextureAtlas(_idx, _tac, _bLoadTextures);
			return true;
		}
		catch (Exception e)
		{
			Log.Error("LoadTextureAtlas Exception: " + e.Message);
			Log.Error(e.StackTrace);
			return false;
		}
	}
}
