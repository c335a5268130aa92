/// <summary>
/// An item attribute scaling with quality: vehicle tank size.
/// </summary>
public class AttributeVehicleTankSize : AttributeBase
{
}
