/// <summary>
/// Equipment slots: None is -1, Headgear to Feet run 0 to 9, and Count is 10, the number of real
/// slots.
/// </summary>
public enum EquipmentSlots
{
	None = -1,
	Headgear,
	Eyewear,
	Face,
	Jacket,
	ChestArmor,
	Shirt,
	Hands,
	LegArmor,
	Legs,
	Feet,
	Count
}
