/// <summary>
/// Sends only to clients that already play an entity (have entered the game).
/// </summary>
public class PackageDestinationAttachedToEntity : IPackageDestinationFilter
{
	public bool Exclude(ClientInfo _cInfo)
	{
		return _cInfo.entityId == -1;
	}
}
