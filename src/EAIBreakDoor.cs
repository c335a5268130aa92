/*
 * Door-breaking form of the door interaction task. It turns on door breaking in the entity's
 * navigator, and runs while the found door or window is not open, is within 2 units and the timer
 * lasts. About one Update in twenty swings the held item's first action at it. stopTimer is set to
 * 240 on Start, so the run lasts at most about 241 Updates.
 */
using UnityEngine;

public class EAIBreakDoor : EAIDoorInteract
{
    public EAIBreakDoor()
    {
    }

    public override void SetEntity(EntityAlive _theEntity)
    {
        base.SetEntity(_theEntity);
        // Turning this on is what lets the base class's CanExecute pass its navigator check.
        this.theEntity.getNavigator().setBreakDoors(true);
    }

    public override bool CanExecute()
    {
        if (this.theEntity.bodyDamage.CurrentStun != EnumEntityStunType.None)
        {
            return false;
        }

        // A null targetDoor means a tagged block that is not a BlockDoor, such as a window, which
        // always counts as closed.
        return base.CanExecute() && (this.targetDoor == null || !this.targetDoor.IsOpen(this.theEntity.world, this.doorPos.x, this.doorPos.y, this.doorPos.z));
    }

    public override void Start()
    {
        base.Start();
        this.stopTimer = 240;
    }

    public override bool Continue()
    {
        if (this.theEntity.bodyDamage.CurrentStun != EnumEntityStunType.None)
        {
            return false;
        }

        double distanceSq = (double)this.theEntity.GetDistanceSq(this.doorPos.ToVector3());
        // Reads the block again each check, so a door that is destroyed or replaced ends the task.
        this.targetBlock = this.getDoorAt(this.doorPos);
        if (this.targetBlock == null)
        {
            return false;
        }

        this.targetDoor = (this.targetBlock as BlockDoor);
        // A squared distance below 4 keeps the entity within 2 units of the door position.
        return this.stopTimer >= 0 && (this.targetDoor == null || !this.targetDoor.IsOpen(this.theEntity.world, this.doorPos.x, this.doorPos.y, this.doorPos.z)) && distanceSq < 4.0;
    }

    public override void Update()
    {
        base.Update();
        // Next(20) equals 0 on about 1 Update in 20, so swings are random, not on a fixed
        // cooldown.
        if (this.theEntity.GetRandom().Next(20) == 0)
        {
            // For a door at or below the entity's height, zombies get a lowered eye height, which
            // Reset puts back to 1.
            if (this.doorPos.y <= this.theEntity.GetPosition().y)
            {
                EntityZombie entityZombie = this.theEntity as EntityZombie;
                if (entityZombie != null)
                {
                    entityZombie.eyeHeightHackMod = 0.5f;
                }
            }

            this.theEntity.SetLookPosition(Vector3.zero);
            if (this.theEntity.inventory.holdingItem.Actions[0] != null)
            {
                // Executes the held item's first action with its matching action data.
                this.theEntity.inventory.holdingItem.Actions[0].ExecuteAction(this.theEntity.inventory.holdingItemData.actionData[0], false);
            }

            this.theEntity.IsBreakingBlocks = true;
            this.theEntity.IsBreakingDoors = true;
        }

        if (--this.stopTimer == 0)
        {
        }
    }

    public override void Reset()
    {
        base.Reset();
        EntityZombie entityZombie = this.theEntity as EntityZombie;
        if (entityZombie != null)
        {
            entityZombie.eyeHeightHackMod = 1f;
        }

        // Clears the breaking flags set in Update, and the flags EAIApproachAndAttackTarget clears
        // when in range.
        this.theEntity.IsBreakingBlocks = false;
        this.theEntity.IsBreakingDoors = false;
    }

    private int stopTimer;
}
