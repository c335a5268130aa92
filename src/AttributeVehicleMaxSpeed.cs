/// <summary>
/// An item attribute scaling with quality: vehicle max speed.
/// </summary>
public class AttributeVehicleMaxSpeed : AttributeBase
{
}
