/// <summary>
/// An item attribute scaling with quality: vehicle idle seconds per liter.
/// </summary>
public class AttributeVehicleIdleSecondsPerLiter : AttributeBase
{
}
