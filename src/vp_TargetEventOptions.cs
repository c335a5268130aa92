/// <summary>
/// Bit flags 1, 2 and 4 that combine, so RequireReceiver | IncludeInactive equals 6.
/// </summary>
public enum vp_TargetEventOptions
{
  DontRequireReceiver = 1,
  RequireReceiver = 2,
  IncludeInactive = 4
}
