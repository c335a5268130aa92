/// <summary>
/// Buff modifier class identifiers; the sole entry, BuffModifierSetTickRate, is zero.
/// </summary>
public enum EnumBuffModifierClassId
{
    BuffModifierSetTickRate,
}
