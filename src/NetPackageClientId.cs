/*
 * Delivers a client id from server to client as one Int32. On receipt, ProcessPackage hands it to
 * the ConnectionManager singleton's ClientId method.
 */
using System.IO;

public class NetPackageClientId : NetPackage
{
    private int clientId;

    public NetPackageClientId()
    {
       
    }

    public NetPackageClientId(int _clientId)
    {
        clientId = _clientId;
    }

    public override NetPackageType GetPackageId()
    {
        return NetPackageType.ClientId;
    }

    public override void read(BinaryReader _br)
    {
        clientId = _br.ReadInt32();
    }

    public override void write(BinaryWriter _bw)
    {
        base.write(_bw);
        _bw.Write(clientId);
    }

    public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
    {
        // Unlike most packages here, this runs even when the world is null.
        SingletonMonoBehaviour<ConnectionManager>.Instance.ClientId(clientId);
    }

    public override NetPackageDirection GetPackageDirection()
    {
        return NetPackageDirection.ToClient;
    }

    public override int GetLength()
    {
        return 4;
    }
}
