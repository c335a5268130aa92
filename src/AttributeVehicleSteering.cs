/// <summary>
/// An item attribute scaling with quality: vehicle steering.
/// </summary>
public class AttributeVehicleSteering : AttributeBase
{
}
