/*
 * Pairs each asset bundle name with the Assets folder path its content comes from, all kept as
 * compile-time string constants.
 */
using UnityEngine;

public static class AssetBundles
{
	public const string BlockTextures = "BlockTextureAtlases";
	public const string BlockTexturesAssets = "Assets/AssetBundles/BlockTextureAtlases";
	public const string TerrainTextures = "TerrainTextures";
	public const string TerrainTexturesAssets = "Assets/AssetBundles/TerrainTextures";
	/// <summary>
	/// The bundle names here are lowercase, while their folder paths keep mixed case.
	/// </summary>
	public const string UmaPlayer = "umaplayer";
	public const string UmaPlayerAssets = "Assets/UMA/Content/Player";
	public const string UmaPlayer2 = "umaplayer2";
	public const string UmaPlayerAssets2 = "Assets/UMA/Content/Player2";
}
