/*
 * A campfire block: it gets a campfire tile entity when placed, activated it opens its window,
 * and the lowest bit of its meta tells whether it burns.
 */
public class BlockCampfire : Block
{
	public static bool IsCampfireLit(BlockValue _bv)
	{
		return _bv.type != 0 && Block.list[_bv.type] is BlockCampfire && (_bv.meta & 1) != 0;
	}

	public override void OnBlockAdded(WorldBase _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
	{
		base.OnBlockAdded(_world, _chunk, _blockPos, _blockValue);
		if (!_blockValue.ischild && _world.GetTileEntity(_chunk.ClrIdx, _blockPos) == null)
		{
			TileEntityCampfire te = new TileEntityCampfire(_chunk);
			te.localChunkPos = World.toBlock(_blockPos);
			_chunk.AddTileEntity(te);
		}
	}

	// The radial menu's one entry, which opens the campfire's window (GameManager.TELockServer).
	public override BlockActivationCommand[] GetBlockActivationCommands(WorldBase _world, BlockValue _blockValue, int _clrIdx, Vector3i _blockPos, EntityAlive _entityFocusing)
	{
		return new BlockActivationCommand[] { new BlockActivationCommand("open", "campfire", true) };
	}

	public override bool OnBlockActivated(WorldBase _world, int _cIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _player)
	{
		_world.GetGameManager().TELockServer(_cIdx, _blockPos, -1, _player.entityId);
		return true;
	}

	public override void OnBlockRemoved(WorldBase _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
	{
		base.OnBlockRemoved(_world, _chunk, _blockPos, _blockValue);
		_chunk.RemoveTileEntityAt<TileEntityCampfire>((World)_world, _blockPos);
	}
}
