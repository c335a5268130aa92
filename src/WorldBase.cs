/*
 * What blocks, tile entities and physics code may ask of a world: blocks by position (of a chunk
 * cluster), densities, stability, tile entities, entities, players, time and the game manager.
 */
using System.Collections.Generic;

public abstract class WorldBase : IBlockAccess
{
	public abstract BlockValue GetBlock(int _x, int _y, int _z);

	public abstract BlockValue GetBlock(Vector3i _pos);

	public abstract BlockValue GetBlock(int _clrIdx, Vector3i _pos);

	public abstract BlockValue GetBlock(int _clrIdx, int _x, int _y, int _z);

	public abstract sbyte GetDensity(int _clrIdx, Vector3i _pos);

	public abstract sbyte GetDensity(int _clrIdx, int _x, int _y, int _z);

	public abstract byte GetStability(Vector3i _pos);

	public abstract byte GetStability(int _x, int _y, int _z);

	public abstract void SetStability(int _x, int _y, int _z, byte _stability);

	public abstract TileEntity GetTileEntity(int _clrIdx, Vector3i _pos);

	public abstract Entity GetEntity(int _entityId);

	public abstract List<EntityPlayer> GetPlayers();

	public abstract GameManager GetGameManager();

	public abstract ulong GetWorldTime();

	public abstract bool IsEditor();

	public abstract void AddFallingBlocks(IList<Vector3i> _blocks);
}
