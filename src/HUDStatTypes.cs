/// <summary>
/// Stats the HUD can show: the player's stats and active item come first, then the vehicle's
/// health, fuel and battery.
/// </summary>
public enum HUDStatTypes
{
	Health,
	Stamina,
	Water,
	Food,
	ActiveItem,
	VehicleHealth,
	VehicleFuel,
	VehicleBattery
}
