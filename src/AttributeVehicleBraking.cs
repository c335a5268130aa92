/// <summary>
/// An item attribute scaling with quality: vehicle braking.
/// </summary>
public class AttributeVehicleBraking : AttributeBase
{
}
