/// <summary>
/// An item attribute scaling with quality: vehicle drag.
/// </summary>
public class AttributeVehicleDrag : AttributeBase
{
}
