/// <summary>
/// An item attribute scaling with quality: vehicle meters per liter.
/// </summary>
public class AttributeVehicleMetersPerLiter : AttributeBase
{
}
