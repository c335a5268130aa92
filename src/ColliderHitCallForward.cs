/*
 * Passes CharacterController hit events from this object to the assigned Entity, and ignores them
 * when none is assigned.
 */
using UnityEngine;

public class ColliderHitCallForward : MonoBehaviour
{
  public Entity Entity;

  public void OnControllerColliderHit(ControllerColliderHit hit)
  {
    if (this.Entity == null)
      return;
    this.Entity.OnControllerColliderHit(hit);
  }
}
