/// <summary>
/// A minibike, the small vehicle a player rides with its hands on the handlebar.
/// </summary>
public class EntityMinibike : EntityVehicle
{
}
