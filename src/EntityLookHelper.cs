/*
 * Eases the entity's pitch back toward the range -1 to 1 by one degree per call.
 */
using UnityEngine;

public class EntityLookHelper
{
  private EntityAlive theEntity;

  public EntityLookHelper(EntityAlive _e) => this.theEntity = _e;

  public void onUpdateLook()
  {
    if ((double) this.theEntity.rotation.x > 1.0)
    {
      ref Vector3 rotation = ref this.theEntity.rotation;
      // For example, 3.5 becomes 2.5, then 1.5, then 0.5, and then stays there.
      rotation.x = rotation.x - 1f;
    }
    else
    {
      if ((double) this.theEntity.rotation.x >= -1.0)
        return;
      ref Vector3 rotation = ref this.theEntity.rotation;
      rotation.x = rotation.x + 1f;
    }
  }
}
