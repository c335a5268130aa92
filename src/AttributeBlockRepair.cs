/// <summary>
/// Takes DamageBase's formatting unchanged and adds no behavior of its own.
/// </summary>
public class AttributeBlockRepair : DamageBase
{
}
