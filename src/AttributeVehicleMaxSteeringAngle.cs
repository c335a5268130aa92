/// <summary>
/// An item attribute scaling with quality: vehicle max steering angle.
/// </summary>
public class AttributeVehicleMaxSteeringAngle : AttributeBase
{
}
