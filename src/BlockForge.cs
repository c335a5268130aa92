/*
 * A forge block: it gets a forge tile entity when placed, and the lowest bit of its meta tells
 * whether it burns.
 */
public class BlockForge : Block
{
	public static bool IsForgeLit(BlockValue _bv)
	{
		return _bv.type != 0 && Block.list[_bv.type] is BlockForge && (_bv.meta & 1) != 0;
	}

	public override void OnBlockAdded(WorldBase _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
	{
		base.OnBlockAdded(_world, _chunk, _blockPos, _blockValue);
		if (!_blockValue.ischild && _world.GetTileEntity(_chunk.ClrIdx, _blockPos) == null)
		{
			TileEntityForge te = new TileEntityForge(_chunk);
			te.localChunkPos = World.toBlock(_blockPos);
			_chunk.AddTileEntity(te);
		}
	}

	public override void OnBlockRemoved(WorldBase _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
	{
		base.OnBlockRemoved(_world, _chunk, _blockPos, _blockValue);
		_chunk.RemoveTileEntityAt<TileEntityForge>((World)_world, _blockPos);
	}
}
