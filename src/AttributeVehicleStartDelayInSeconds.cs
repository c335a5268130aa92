/// <summary>
/// An item attribute scaling with quality: vehicle start delay in seconds.
/// </summary>
public class AttributeVehicleStartDelayInSeconds : AttributeBase
{
}
