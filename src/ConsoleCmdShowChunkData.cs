/*
 * For each player in the world, prints the chunk that contains the player: its memory use, its
 * tile entities, the entities in each of its entity lists, its dominant biome and its area master
 * dominant biome. Player positions are floored to block coordinates to find the chunk.
 */
using System.Collections.Generic;

public class ConsoleCmdShowChunkData : ConsoleCmdAbstract
{
	public override bool IsExecuteOnClient
	{
		get
		{
			return true;
		}
	}

	public override string[] GetCommands()
	{
		return new string[]
		{
			"chunkdata",
			"cd"
		};
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		foreach (Entity entity in GameManager.Instance.World.Players.dict.Values)
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Player: " + ((EntityPlayer)entity).EntityName);
			Chunk chunk = (Chunk)GameManager.Instance.World.GetChunkFromWorldPos(Utils.Fastfloor(entity.position.x), Utils.Fastfloor(entity.position.y), Utils.Fastfloor(entity.position.z));
			// A player whose chunk lookup returns null gets only the name line.
			if (chunk != null)
			{
				SingletonMonoBehaviour<SdtdConsole>.Instance.Output(string.Concat(new object[]
				{
					" Chunk: ",
					chunk,
					", mem=",
					chunk.GetUsedMem()
				}));
				SingletonMonoBehaviour<SdtdConsole>.Instance.Output(" Tile entities:");
				foreach (TileEntity tileEntity in chunk.GetTileEntities().Values)
				{
					SingletonMonoBehaviour<SdtdConsole>.Instance.Output("  " + tileEntity);
				}
				SingletonMonoBehaviour<SdtdConsole>.Instance.Output(" Entities:");
				List<Entity>[] entityLists = chunk.entityLists;
				// The chunk keeps its entities in several lists; all of them are printed in array
				// order under one heading.
				for (int i = 0; i < entityLists.Length; i++)
				{
					foreach (Entity entity2 in entityLists[i])
					{
						SingletonMonoBehaviour<SdtdConsole>.Instance.Output("  " + entity2);
					}
				}
				SingletonMonoBehaviour<SdtdConsole>.Instance.Output(" Dominant biome=" + GameManager.Instance.World.Biomes.GetBiome(chunk.DominantBiome));
				// byte.MaxValue marks that there is no area master biome, so "none" is printed
				// instead of looking it up.
				SingletonMonoBehaviour<SdtdConsole>.Instance.Output(" Dominant biome masterarea=" + ((chunk.AreaMasterDominantBiome == byte.MaxValue) ? "none" : GameManager.Instance.World.Biomes.GetBiome(chunk.AreaMasterDominantBiome).ToString()));
			}
		}
	}

	public override string GetDescription()
	{
		return "Display chunk data around all players.";
	}
}
