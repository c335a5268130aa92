/*
 * Reshapes a crawling zombie in Awake: any BoxCollider becomes a 0.8 cube centred 0.35 up, then
 * base setup runs, then a child transform found by name is hidden if present.
 */
using UnityEngine;

public class EntityZombieCrawl : EntityZombie
{
  protected override void Awake()
  {
    BoxCollider boxCollider = this.gameObject.GetComponent<BoxCollider>();
    if (boxCollider)
    {
      boxCollider.center = new Vector3(0.0f, 0.35f, 0.0f);
      boxCollider.size = new Vector3(0.8f, 0.8f, 0.8f);
    }
    base.Awake();
    Transform hiddenChild = this.transform.Find(A.IT.CC(166360));
    if (!hiddenChild)
      return;
    hiddenChild.gameObject.SetActive(false);
  }
}
