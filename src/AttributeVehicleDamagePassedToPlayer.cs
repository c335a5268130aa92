/// <summary>
/// An item attribute scaling with quality: vehicle damage passed to player.
/// </summary>
public class AttributeVehicleDamagePassedToPlayer : AttributeBase
{
}
