/// <summary>
/// Sends only to the client that plays the given entity.
/// </summary>
public class PackageDestinationSingleEntityID : IPackageDestinationFilter
{
	private readonly int entityId;

	public PackageDestinationSingleEntityID(int _entityId)
	{
		entityId = _entityId;
	}

	public bool Exclude(ClientInfo _cInfo)
	{
		return _cInfo.entityId != entityId;
	}
}
