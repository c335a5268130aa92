/// <summary>
/// Kinds of object that can appear on the map, numbered by order from Entity at 0; Last comes at
/// the end with value 11.
/// </summary>
public enum EnumMapObjectType
{
	Entity,
	SleepingBag,
	StartPoint,
	Backpack,
	Prefab,
	EntitySpawner,
	MapMarker,
	TreasureChest,
	Quest,
	SupplyDrop,
	VendingMachine,
	Last
}
