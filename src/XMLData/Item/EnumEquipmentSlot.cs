/*
 * The body slots that worn items go to; Count means none.
 */
namespace XMLData.Item
{
	public enum EnumEquipmentSlot
	{
		Head,
		Eyes,
		Face,
		Chest,
		Hands,
		Legs,
		Feet,
		Count
	}
}
