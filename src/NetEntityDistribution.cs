/*
 * Sends an entity's packages from the server to the players' clients.
 */
public class NetEntityDistribution
{
	private World world;

	public NetEntityDistribution(World _world)
	{
		this.world = _world;
	}

	/// <summary>
	/// To every client except the one of _excludePlayerId.
	/// </summary>
	public void SendPacketToTrackedPlayers(int _entityId, int _excludePlayerId, NetPackage _package)
	{
		if (this.world.IsRemote())
		{
			return;
		}
		SingletonMonoBehaviour<ConnectionManager>.Instance.SendPackage(_package, new IPackageDestinationFilter[] { new PackageDestinationAllButEntityID(_excludePlayerId) });
	}

	/// <summary>
	/// To every client except the one of _excludeEntityId; the entity's own client gets it too.
	/// </summary>
	public void SendPacketToTrackedPlayersAndTrackedEntity(int _entityId, int _excludeEntityId, NetPackage _package)
	{
		this.SendPacketToTrackedPlayers(_entityId, _excludeEntityId, _package);
	}
}
