/// <summary>
/// Block durability factor as the BlockDurabilityModifier stat holds it.
/// </summary>
public enum EnumBlockHealth
{
	Normal = 1
}
