/// <summary>
/// Clothing layers from Base at 0 to Outer at 3, ordered from the innermost layer out.
/// </summary>
public enum EquipmentLayers
{
	Base,
	Inner,
	Middle,
	Outer
}
