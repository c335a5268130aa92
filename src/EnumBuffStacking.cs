/// <summary>
/// Buff stacking behaviors: Discard, Stack, Extend or Reset, defaulting to Discard.
/// </summary>
public enum EnumBuffStacking
{
    Discard,
    Stack,
    Extend,
    Reset,
}
