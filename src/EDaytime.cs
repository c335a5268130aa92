/// <summary>
/// Time-of-day choice of Any, Day or Night, defaulting to Any.
/// </summary>
public enum EDaytime
{
    Any,
    Day,
    Night,
}
