/*
 * Stops a ParticleSystem from emitting shortly after its owning entity dies. Start finds the
 * nearest ancestor holding an Entity, and the first Update reads it. If the entity is already dead
 * then, emission stops at once. Otherwise the switch waits for death and then counts down
 * TurnOffDelayAfterEntityDies seconds. If no entity is found, TurnOffTime starts at zero and
 * emission stops on the first frame. Existing particles are left alone.
 */
using UnityEngine;

public class ParticleLifetimeSwitch : MonoBehaviour
{
  public float TurnOffDelayAfterEntityDies = 5f;
  private Transform entityRoot;
  private Entity entity;
  private ParticleSystem m_Emitter;
  private float TurnOffTime;
  private bool bInit = true;

  protected void Start()
  {
    this.entityRoot = RootTransformRefEntity.FindEntityUpwards(this.transform);
    this.m_Emitter = this.transform.GetComponent<ParticleSystem>();
  }

  protected void Update()
  {
    if (this.bInit)
    {
      this.bInit = false;
      this.entity = this.entityRoot != null ? this.entityRoot.GetComponent<Entity>() : null;
      if ((bool) this.entity && this.entity.IsDead())
      {
        if (this.m_Emitter != null)
        {
          this.m_Emitter.enableEmission = false;
          this.m_Emitter = null;
        }
        this.entity = null;
      }
    }
    // A live emitter with no entity means the countdown is under way.
    if ((bool) this.m_Emitter && !(bool) this.entity)
    {
      this.TurnOffTime -= Time.deltaTime;
      if ((double) this.TurnOffTime <= 0.0)
      {
        this.m_Emitter.enableEmission = false;
        this.m_Emitter = null;
      }
    }
    if (!(bool) this.entity || !this.entity.IsDead())
      return;
    // Death clears entity, so the countdown starts on the next frame.
    this.TurnOffTime = this.TurnOffDelayAfterEntityDies;
    this.entity = null;
  }
}
