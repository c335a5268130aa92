/*
 * Places pine leaves with rotation 0, whatever block was hit and wherever the placer stands.
 */
using UnityEngine;

public class BlockPlacementPineLeaves : BlockPlacement {
    // Methods.
    public override BlockPlacement.Result OnPlaceBlock(WorldBase _world, BlockValue _blockValue, HitInfoDetails _hitInfo, Vector3 _entityPos)	{
        BlockPlacement.Result return_val = new BlockPlacement.Result(_blockValue, _hitInfo);

        // Always just place it no matter what and don't try to face the character.
        return_val.blockValue.rotation = 0;

        // Return the value.
        return return_val;
    }
}
