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
    this.m_Emitter = this.transform.GetComponent<AudioSource>();
  }

  protected void Update()
  {
    // Entity lookup waits for the first Update rather than Start, so it runs after every Start in
    // the hierarchy.
    if (this.bInit)
    {
      this.bInit = false;
      this.entity = this.entityRoot != null ? this.entityRoot.GetComponent<Entity>() : null;
      if ((bool) this.entity && this.entity.IsDead())
      {
        if ((bool) this.m_Emitter)
        {
          this.m_Emitter.enabled = false;
          this.m_Emitter = null;
        }
        this.entity = null;
      }
    }
    // A null entity together with a live emitter means the countdown is running.
    if ((bool) this.m_Emitter && !(bool) this.entity)
    {
      this.TurnOffTime -= Time.deltaTime;
      if (this.TurnOffTime <= 0f)
      {
        this.m_Emitter.enabled = false;
        this.m_Emitter = null;
      }
    }
    if (!(bool) this.entity || !this.entity.IsDead())
      return;
    // Death clears entity, so the countdown starts on the next frame: with the default 5, sound
    // stops about five seconds later.
    this.TurnOffTime = this.TurnOffDelayAfterEntityDies;
    this.entity = null;
  }
}
