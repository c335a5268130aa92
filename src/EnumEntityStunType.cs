/// <summary>
/// Stun states of None, Kneel, Prone and Getup, with None at zero.
/// </summary>
public enum EnumEntityStunType
{
    None,
    Kneel,
    Prone,
    Getup
}
