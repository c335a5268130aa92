/*
 * A vending machine block: placed, it gets a vending machine tile entity selling as the trader its
 * TraderID property names; activated, it is opened like a container (GameManager.TELockServer).
 */
public class BlockVendingMachine : Block
{
	private int traderId;

	public override void Init()
	{
		base.Init();
		traderId = Properties.GetInt("TraderID", 0);
	}

	public override void OnBlockAdded(WorldBase _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
	{
		base.OnBlockAdded(_world, _chunk, _blockPos, _blockValue);
		if (!_blockValue.ischild && _world.GetTileEntity(_chunk.ClrIdx, _blockPos) == null)
		{
			TileEntityVendingMachine te = new TileEntityVendingMachine(_chunk);
			te.localChunkPos = World.toBlock(_blockPos);
			te.TraderData = new TraderData(traderId);
			_chunk.AddTileEntity(te);
		}
	}

	public override void OnBlockRemoved(WorldBase _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
	{
		base.OnBlockRemoved(_world, _chunk, _blockPos, _blockValue);
		_chunk.RemoveTileEntityAt<TileEntityVendingMachine>((World)_world, _blockPos);
	}

	// The radial menu's one entry, which activates it.
	public override BlockActivationCommand[] GetBlockActivationCommands(WorldBase _world, BlockValue _blockValue, int _clrIdx, Vector3i _blockPos, EntityAlive _entityFocusing)
	{
		return new BlockActivationCommand[] { new BlockActivationCommand("trade", "trade", true) };
	}

	public override bool OnBlockActivated(WorldBase _world, int _cIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _player)
	{
		_world.GetGameManager().TELockServer(_cIdx, _blockPos, -1, _player.entityId);
		return true;
	}
}
