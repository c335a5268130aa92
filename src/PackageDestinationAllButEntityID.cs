/// <summary>
/// Sends to every client but the one that plays the given entity.
/// </summary>
public class PackageDestinationAllButEntityID : IPackageDestinationFilter
{
	private readonly int entityId;

	public PackageDestinationAllButEntityID(int _entityId)
	{
		entityId = _entityId;
	}

	public bool Exclude(ClientInfo _cInfo)
	{
		return _cInfo.entityId == entityId;
	}
}
