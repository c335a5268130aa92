/*
 * Base for tasks that act on a door or window on an enemy's path. CanExecute passes only while the
 * entity is pushing against something with an unfinished path and door breaking enabled. It scans
 * path points up to two past the current index for one whose upper cell is within about 1.52
 * units, checking that cell and then the one below it. Failing that, it tries the cell at the
 * entity's head. The found position and block stay in protected fields for subclasses to use.
 */
using Legacy;
using UnityEngine;

public abstract class EAIDoorInteract : EAIBase
{
    public EAIDoorInteract()
    {
    }

    public override bool CanExecute()
    {
        if (!this.theEntity.isCollidedHorizontally)
        {
            return false;
        }

        PathNavigate navigator = this.theEntity.getNavigator();
        PathEntity path = navigator.getPath();
        if (path == null || path.isFinished() || !navigator.IsBreakDoors())
        {
            return false;
        }

        // Scans from index 0 to two past the current point, capped at the path length. For
        // example, at index 3 of 10 it checks points 0 to 4.
        for (int i = 0; i < Utils.FastMin(path.getCurrentPathIndex() + 2, path.getCurrentPathLength()); i++)
        {
            PathPoint pathPointFromIndex = path.getPathPointFromIndex(i);
            // Starts one block above the path point, where a door's upper half sits.
            this.doorPos = new Vector3i(pathPointFromIndex.xCoord, pathPointFromIndex.yCoord + 1, pathPointFromIndex.zCoord);
            // A squared distance of 2.3 is about 1.52 units.
            if (this.theEntity.GetDistanceSq(this.doorPos.ToVector3()) <= 2.3f)
            {
                this.targetBlock = this.getDoorAt(this.doorPos);
                if (this.targetBlock == null)
                {
                    this.doorPos.y--;
                    this.targetBlock = this.getDoorAt(this.doorPos);
                }

                // targetDoor is null for tagged blocks that are not BlockDoor, so subclasses must
                // handle a null door with a non-null block.
                this.targetDoor = (this.targetBlock as BlockDoor);
                if (this.targetBlock != null)
                {
                    return true;
                }
            }
        }

        // Fallback cell at the entity's head height, one block above its feet.
        this.doorPos = new Vector3i(Utils.Fastfloor(this.theEntity.position.x), Utils.Fastfloor(this.theEntity.position.y + 1f), Utils.Fastfloor(this.theEntity.position.z));
        this.targetBlock = this.getDoorAt(this.doorPos);
        this.targetDoor = (this.targetBlock as BlockDoor);
        return this.targetBlock != null;
    }

    public override bool Continue()
    {
        return !this.done;
    }

    public override void Start()
    {
        // Continue keeps running until done is set.
        this.done = false;
    }

    public override void Update()
    {
        float dx = (this.doorPos.x + 0.5f) - this.theEntity.position.x;
        float dz = (this.doorPos.z + 0.5f) - this.theEntity.position.z;
        float distanceSq = dx * dx + dz * dz;
        if (distanceSq < 0f)
        {
            this.done = true;
        }
    }

    protected Block getDoorAt(Vector3i _pos)
    {
        // Returns the block type only if it is tagged Door or Window; otherwise it returns null.
        int type = this.theEntity.world.GetBlock(_pos).type;
        if (!Block.list[type].HasTag(BlockTags.Door) && !Block.list[type].HasTag(BlockTags.Window))
        {
            return null;
        }

        return Block.list[type];
    }

    protected Vector3i doorPos;
    protected BlockDoor targetDoor;
    protected Block targetBlock;
    private bool done;
}
