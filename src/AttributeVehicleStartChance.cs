/// <summary>
/// An item attribute scaling with quality: vehicle start chance.
/// </summary>
public class AttributeVehicleStartChance : AttributeBase
{
}
