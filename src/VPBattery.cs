/// <summary>
/// A vehicle's battery part; its events tell the powered parts when power comes, goes or is used
/// up.
/// </summary>
public class VPBattery : VehiclePart
{
	public enum Event
	{
		PowerRemoved,
		PowerCharged,
		PowerDepleted
	}
}
