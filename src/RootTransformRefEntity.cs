/*
 * Fills RootTransform, when unset, with the nearest transform up the hierarchy that has an Entity;
 * FindEntityUpwards checks the transform itself first and returns null at the top.
 */
using UnityEngine;

public class RootTransformRefEntity : RootTransformRef
{
  protected virtual void Start()
  {
    if (!((Object) this.RootTransform == (Object) null))
      return;
    this.RootTransform = RootTransformRefEntity.FindEntityUpwards(this.transform);
  }

  public static Transform FindEntityUpwards(Transform _t)
  {
    if ((Object) ((Component) _t).GetComponent<Entity>() != (Object) null)
      return _t;
    return (Object) _t.parent != (Object) null ? RootTransformRefEntity.FindEntityUpwards(_t.parent) : (Transform) null;
  }
}
