/// <summary>
/// setJumping latches a jump request; doJump copies it to the entity's Jumping flag and clears it,
/// so each request lasts one doJump call.
/// </summary>
public class EntityJumpHelper
{
  private EntityAlive theEntity;
  private bool isJumping = false;

  public EntityJumpHelper(EntityAlive _ea)
  {
    this.isJumping = false;
    this.theEntity = _ea;
  }

  public void setJumping() => this.isJumping = true;

  public void doJump()
  {
    this.theEntity.Jumping = this.isJumping;
    this.isJumping = false;
  }
}
