/*
 * Turns off an AudioSource shortly after its owning entity dies. Start finds the nearest ancestor
 * holding an Entity. The first Update reads that entity, and each later frame watches it. Once
 * death is seen, a countdown of TurnOffDelayAfterEntityDies seconds disables the emitter. If the
 * entity is already dead on the first Update, the emitter is disabled at once. If no entity is
 * found, it is disabled on the first frame, because TurnOffTime starts at zero.
 */
using UnityEngine;

public class AudioSourceLifetimeSwitch : MonoBehaviour
{
  public float TurnOffDelayAfterEntityDies = 5f;
  private Transform entityRoot;
  private Entity entity;
  private AudioSource m_Emitter;
  private float TurnOffTime;
  private bool bInit = true;

  protected void Start()
  {
    this.entityRoot = RootTransformRefEntity.FindEntityUpwards(this.transform);
    this.m_Emitter = ((Component) this.transform).GetComponent<AudioSource>();
  }

  protected void Update()
  {
    // Entity lookup waits for the first Update rather than Start, so it runs after every Start in
    // the hierarchy.
    if (this.bInit)
    {
      this.bInit = false;
      this.entity = (Object) this.entityRoot != (Object) null ? ((Component) this.entityRoot).GetComponent<Entity>() : (Entity) null;
      if ((bool) (Object) this.entity && this.entity.IsDead())
      {
        if ((bool) (Object) this.m_Emitter)
        {
          this.m_Emitter.enabled = false;
          this.m_Emitter = (AudioSource) null;
        }
        this.entity = (Entity) null;
      }
    }
    // A null entity together with a live emitter means the countdown is running.
    if ((bool) (Object) this.m_Emitter && !(bool) (Object) this.entity)
    {
      this.TurnOffTime -= Time.deltaTime;
      if ((double) this.TurnOffTime <= 0.0)
      {
        this.m_Emitter.enabled = false;
        this.m_Emitter = (AudioSource) null;
      }
    }
    if (!(bool) (Object) this.entity || !this.entity.IsDead())
      return;
    // Death clears entity, so the countdown starts on the next frame: with the default 5, sound
    // stops about five seconds later.
    this.TurnOffTime = this.TurnOffDelayAfterEntityDies;
    this.entity = (Entity) null;
  }
}
