/*
 * Shares each connected client's ping with peers as two parallel lists of entity ids and pings.
 * The constructor builds the lists on the sending side and also writes each ping into the matching
 * entity's pingToServer. The receiver reads the lists and copies each ping onto the entity with
 * that id.
 */
using System.Collections.Generic;
using System.IO;

public class NetPackageClientInfo : NetPackage
{
    private List<int> entities = new List<int>();

    private List<int> pings = new List<int>();

    public NetPackageClientInfo()
    {
      
    }

    public NetPackageClientInfo(WorldBase _world, List<ClientInfo> _clients)
    {
		this.entities.Clear();
		this.pings.Clear();
		for (int i = 0; i < _clients.Count; i++)
		{
			int entityId = _clients[i].entityId;
			// Clients without an entity (id -1), or whose entity is not found, are left out, so
			// both lists always stay the same length.
			if (entityId == -1)
			{
				continue;
			}
			EntityAlive entityAlive = (EntityAlive)_world.GetEntity(entityId);
			if (entityAlive == null)
			{
				continue;
			}
			entityAlive.pingToServer = _clients[i].ping;
			this.entities.Add(entityId);
			this.pings.Add(entityAlive.pingToServer);
		}
    }

    public override NetPackageType GetPackageId()
    {
        return NetPackageType.ClientInfo;
    }

    public override void read(BinaryReader _reader)
    {
		this.entities.Clear();
		this.pings.Clear();
		// The pair count is unsigned 16-bit, so at most 65535 pairs fit.
		ushort num = _reader.ReadUInt16();
		for (int i = 0; i < (int)num; i++)
		{
			this.entities.Add(_reader.ReadInt32());
			// Pings travel as Int16, so only values from -32768 to 32767 survive the round trip.
			this.pings.Add((int)_reader.ReadInt16());
		}
    }

    public override void write(BinaryWriter _writer)
    {
        base.write(_writer);
		_writer.Write((ushort)this.entities.Count);
		for (int i = 0; i < this.entities.Count; i++)
		{
			_writer.Write(this.entities[i]);
			_writer.Write((short)this.pings[i]);
		}
    }

    public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
    {
        if (_world == null)
        {
            return;
        }

		for (int i = 0; i < this.entities.Count; i++)
		{
			EntityAlive entityAlive = (EntityAlive)_world.GetEntity(this.entities[i]);
			// Entities the receiver does not know are skipped.
			if (entityAlive != null)
			{
				entityAlive.pingToServer = this.pings[i];
			}
		}
    }

    public override int GetLength()
    {
        return 40;
    }
}
