/// <summary>
/// An item attribute scaling with quality: vehicle traction.
/// </summary>
public class AttributeVehicleTraction : AttributeBase
{
}
