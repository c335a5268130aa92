/// <summary>
/// An item attribute scaling with quality: vehicle acceleration.
/// </summary>
public class AttributeVehicleAcceleration : AttributeBase
{
}
