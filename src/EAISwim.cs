/// <summary>
/// Keeps a creature swimming: it runs whenever the creature is in water or lava, and each update
/// triggers the jump helper with an 80% chance.
/// </summary>
public class EAISwim : EAIBase
{
    public EAISwim()
    {
        this.MutexBits = 4;
    }

    public override void SetEntity(EntityAlive _theEntity)
    {
        base.SetEntity(_theEntity);
        this.theEntity.getNavigator().setCanDrown(true);
        this.theEntity.getNavigator().setInWater(true);
    }

    public override bool CanExecute()
    {
        return this.theEntity.IsInWater() || this.theEntity.IsInLava();
    }

    public override void Update()
    {
        if (theEntity.GetRandom().NextDouble() < 0.8f)
        {
            this.theEntity.getJumpHelper().setJumping();
        }
    }
}
