/// <summary>
/// Collider mode as a single value, not flags: Disabled, Collision or Radgdoll.
/// </summary>
public enum EnumColliderMode
{
    Disabled,
    Collision,
    Radgdoll,
}
