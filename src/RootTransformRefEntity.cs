/*
 * Fills RootTransform, when unset, with the nearest transform up the hierarchy that has an Entity;
 * FindEntityUpwards checks the transform itself first and returns null at the top.
 */
using UnityEngine;

public class RootTransformRefEntity : RootTransformRef
{
  protected virtual void Start()
  {
    if (this.RootTransform != null)
      return;
    this.RootTransform = RootTransformRefEntity.FindEntityUpwards(this.transform);
  }

  public static Transform FindEntityUpwards(Transform _t)
  {
    if (_t.GetComponent<Entity>() != null)
      return _t;
    return _t.parent != null ? RootTransformRefEntity.FindEntityUpwards(_t.parent) : null;
  }
}
