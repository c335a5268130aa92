/*
 * Makes a lockable door block. On placement it gives the secure tile entity to the local player.
 * When the block one lower (y - 1) has the Door tag, placement and the activation text work on
 * that lower position instead, so the door block takes the hit. The allow list on the door tile
 * entity picks an open/close or a locked prompt, and water is stopped on every face.
 */
using UnityEngine;

public class BlockSecure : Block
{
    public BlockSecure()
    {
    }

    public override void Init()
    {
        base.Init();
    }

    public override void PlaceBlock(WorldBase _world, BlockPlacement.Result _result, EntityAlive _ea)
    {
        base.PlaceBlock(_world, _result, _ea);

        BlockValue block = _world.GetBlock(_result.clrIdx, _result.blockPos.x, _result.blockPos.y - 1, _result.blockPos.z);
        if (Block.list[block.type].HasTag(BlockTags.Door)) //door's already placed, take the hit on the secure door block
        {
            _result.blockPos = new Vector3i(_result.blockPos.x, _result.blockPos.y - 1, _result.blockPos.z);
        }

        TileEntitySecure tileEntity = (TileEntitySecure)_world.GetTileEntity(_result.clrIdx, _result.blockPos);
        if (tileEntity == null)
        {
            return;
        }

        // The owner is always the local player's id, whoever _ea is.
        tileEntity.SetOwner(GamePrefs.GetString(EnumGamePrefs.PlayerId));
    }

    public override string GetActivationText(WorldBase _world, BlockValue _blockValue, int _clrIdx, Vector3i _blockPos, EntityAlive _entityFocusing)
    {
        BlockValue blockBelow = _world.GetBlock(_blockPos.x, _blockPos.y - 1, _blockPos.z);
        if (Block.list[blockBelow.type].HasTag(BlockTags.Door))
        {
            _blockPos = new Vector3i(_blockPos.x, _blockPos.y - 1, _blockPos.z);
            // The recursion keeps stepping down while Door-tagged blocks stack below, so the text
            // comes from the lowest door in the column.
            return (GetActivationText(_world, _blockValue, _clrIdx, _blockPos, _entityFocusing));
        }

        TileEntitySecureDoor tileEntity = (TileEntitySecureDoor)_world.GetTileEntity(_clrIdx, _blockPos);
        if (tileEntity == null)
        {
            return string.Empty;
        }

        // A Window-tagged block returns null, but only after the tile entity check, so a window
        // without a tile entity still returns an empty string.
        if (Block.list[_blockValue.type].HasTag(BlockTags.Window))
        {
            return null;
        }

        if (tileEntity.IsUserAllowed(GamePrefs.GetString(EnumGamePrefs.PlayerId)))
        {
            return Localization.Get("doorOpenClose", string.Empty);
        }

        return Localization.Get("doorLocked", string.Empty);
    }

    public override bool IsWaterBlocked(IBlockAccess _world, Vector3i _blockPos, BlockValue _blockValue, BlockFaceFlag _sides)
    {
        return true;
    }
}
