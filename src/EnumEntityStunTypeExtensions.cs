/// <summary>
/// Only an unstunned creature or one getting up can move.
/// </summary>
public static class EnumEntityStunTypeExtensions
{
    public static bool CanMove(this EnumEntityStunType type)
    {
        return type == EnumEntityStunType.None || type == EnumEntityStunType.Getup;
    }
}
