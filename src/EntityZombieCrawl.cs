/*
 * Reshapes a crawling zombie in Awake: any BoxCollider becomes a 0.8 cube centred 0.35 up, then
 * base setup runs, then a child transform found by name is hidden if present.
 */
using UnityEngine;

public class EntityZombieCrawl : EntityZombie
{
  protected override void Awake()
  {
    BoxCollider component = this.gameObject.GetComponent<BoxCollider>();
    if (component)
    {
      component.center = new Vector3(0.0f, 0.35f, 0.0f);
      component.size = new Vector3(0.8f, 0.8f, 0.8f);
    }
    base.Awake();
    Transform transform = this.transform.Find(A.IT.CC(166360));
    if (!transform)
      return;
    transform.gameObject.SetActive(false);
  }
}
