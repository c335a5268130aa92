/// <summary>
/// Campfire grid slot types: fuel, input, utensil and output, in that order.
/// </summary>
public enum EnumCampfireGridType
{
    Fuel,
    Input,
    Utensil,
    Output,
}
