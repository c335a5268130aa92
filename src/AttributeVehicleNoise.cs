/// <summary>
/// An item attribute scaling with quality: vehicle noise.
/// </summary>
public class AttributeVehicleNoise : AttributeBase
{
}
