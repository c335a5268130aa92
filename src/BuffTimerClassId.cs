/// <summary>
/// Identifies buff timer kinds, with Null at zero as the default.
/// </summary>
public enum BuffTimerClassId
{
    Null = 0,
    Duration,
    Scheduled,
}
