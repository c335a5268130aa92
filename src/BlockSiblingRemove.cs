/*
 * Removes a partner block when this block is removed. It either searches the four horizontal
 * neighbours for SiblingBlock or follows the SiblingDirection property turned by the block's
 * rotation. The position it finds is then set to air.
 */
using UnityEngine;

public class BlockSiblingRemove : Block
{
    /// <summary>
    /// This is the offset to the sibling before rotation; zero means the neighbours are searched
    /// instead.
    /// </summary>
    protected Vector3i siblingDirection = Vector3i.zero;//defines the direction sibling block should be removed

    public BlockSiblingRemove()
    {
    }

    public override void Init()
    {
        base.Init();

        if (Properties.Values.ContainsKey("SiblingDirection"))
        {
            siblingDirection = new Vector3i(Utils.ParseVector3(Properties.Values["SiblingDirection"]));
        }
    }

    public override void OnBlockRemoved(WorldBase _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
    {
        base.OnBlockRemoved(_world, _chunk, _blockPos, _blockValue);

        Vector3i direction = siblingDirection;
        Vector3i worldPos = _blockPos;

        // Neighbours are tried in the order +x, +z, -x, -z, and the first equal to SiblingBlock
        // wins; blocks above and below are never checked. If none match, direction stays zero and
        // the air is written at this block's own position.
        if (direction.Equals(Vector3i.zero))//no direction defined, find the sibling wherever it is unfortunately at its own rotation since we don't act on the entity level to rotate the sibling too
        {
            BlockValue forward = _world.GetBlock(new Vector3i(_blockPos.x + 1, _blockPos.y, _blockPos.z));
            if (forward.Equals(SiblingBlock))
                direction = new Vector3i(1, 0, 0);
            else
            {
                BlockValue left = _world.GetBlock(new Vector3i(_blockPos.x, _blockPos.y, _blockPos.z + 1));
                if (left.Equals(SiblingBlock))
                    direction = new Vector3i(0, 0, 1);
                else
                {
                    BlockValue back = _world.GetBlock(new Vector3i(_blockPos.x - 1, _blockPos.y, _blockPos.z));
                    if (back.Equals(SiblingBlock))
                        direction = new Vector3i(-1, 0, 0);
                    else
                    {
                        BlockValue right = _world.GetBlock(new Vector3i(_blockPos.x, _blockPos.y, _blockPos.z - 1));
                        if (right.Equals(SiblingBlock))
                            direction = new Vector3i(0, 0, -1);
                    }
                }
            }

            ((World)_world).SetBlock(0, worldPos + direction, BlockValue.Air, false, true);
        }
        else
        {
            Vector3 fltDir = direction.ToVector3();

            // Rotation 0 turns the offset 180° about Y, 1 turns it 270° and 3 turns it 90°; 2 or
            // any other value leaves it as is. Example: offset (1,0,0) at rotation 1 becomes
            // (0,0,1), because each positive 90° in Unity turns +x toward -z.
            switch (_blockValue.rotation)
            {
                case 0:
                    fltDir = Quaternion.AngleAxis(180f, Vector3.up) * fltDir;
                    break;
                case 1:
                    fltDir = Quaternion.AngleAxis(270f, Vector3.up) * fltDir;
                    break;
                case 2:
                    break;
                case 3:
                    fltDir = Quaternion.AngleAxis(90f, Vector3.up) * fltDir;
                    break;
                default:
                    break;
            }

            direction = default(Vector3i);
            // Rounding clears float error, such as a tiny nonzero z left by the 180° turn, before
            // positions are compared.
            direction.RoundToInt(fltDir);
            if (!direction.Equals(Vector3i.zero))
            {
                // On this path the target is cleared only when it really equals SiblingBlock.
                if (_world.GetBlock(worldPos + direction).Equals(SiblingBlock))
                    ((World)_world).SetBlock(0, worldPos + direction, BlockValue.Air, false, true);
            }
        }
    }
}
