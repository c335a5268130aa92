/// <summary>
/// Takes its percentage display unchanged from WearableBase and adds no behavior.
/// </summary>
public class AttributeAsphyxiationProtection : WearableBase
{
}
