/*
 * Chooses a door's rotation so it fits between two neighbouring blocks, and otherwise uses the
 * inherited placer-facing rule. LimitRotation folds any rotation into the range 0 to 3.
 */
using UnityEngine;

public class BlockPlacementDoor : BlockPlacementTowardsPlacerInverted {
    // Methods.
    public override BlockPlacement.Result OnPlaceBlock(WorldBase _world, BlockValue _blockValue, HitInfoDetails _hitInfo, Vector3 _entityPos)	{
        BlockPlacement.Result return_val = new BlockPlacement.Result(_blockValue, _hitInfo);

        // Check if we can stick this block onto a neighbouring block.
        float side = _entityPos.x - _hitInfo.pos.x;
        float vertical = _entityPos.z - _hitInfo.pos.z;
        BlockValue block = _world.GetBlock(_hitInfo.clrIdx, _hitInfo.blockPos + Vector3i.right);
        if ( block.type != 0 )
        {
            block = _world.GetBlock(_hitInfo.clrIdx, _hitInfo.blockPos - Vector3i.right);
            if (block.type != 0)
            {
                // Both x-neighbours have a non-zero type. A placer offset of (1, 3) has a
                // dominant, positive z offset, giving rotation 0, while (0, -3) gives 2.
                if (Mathf.Abs(vertical) > Mathf.Abs(side) && vertical > 0)
                    return_val.blockValue.rotation = 0;
                else
                    return_val.blockValue.rotation = 2;

                // Return the value.
                return return_val;
            }
        }
        block = _world.GetBlock(_hitInfo.clrIdx, _hitInfo.blockPos + Vector3i.forward);
        if (block.type != 0)
        {
            block = _world.GetBlock(_hitInfo.clrIdx, _hitInfo.blockPos - Vector3i.forward);
            if (block.type != 0)
            {
                // Same test across the z-neighbours, with the x offset choosing 1 or 3.
                if (Mathf.Abs(side) > Mathf.Abs(vertical) && side > 0)
                    return_val.blockValue.rotation = 1;
                else
                    return_val.blockValue.rotation = 3;

                // Return the value.
                return return_val;
            }
        }

        // Otherwise just use the default.
        return_val = base.OnPlaceBlock(_world, _blockValue, _hitInfo, _entityPos);

        // Return the value.
        return return_val;
    }

    public override byte LimitRotation(BlockValue _bv, byte _rotation)
    {
        // 4 maps to 0, and anything above 4 maps to 3.
        if (_rotation == 4)
            return 0;

        if (_rotation > 4)
            return 3;  

        return _rotation;   // Didn't need to limit
    }
}
