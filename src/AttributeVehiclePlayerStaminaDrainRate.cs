/// <summary>
/// An item attribute scaling with quality: vehicle player stamina drain rate.
/// </summary>
public class AttributeVehiclePlayerStaminaDrainRate : AttributeBase
{
}
