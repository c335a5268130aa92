/// <summary>
/// Forge grid slot types: fuel, input, mold and output, in that order.
/// </summary>
public enum EnumForgeGridType
{
    Fuel,
    Input,
    Mold,
    Output,
}
