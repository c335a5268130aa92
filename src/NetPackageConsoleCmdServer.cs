/*
 * Sends a console command from client to server together with a player entity id. When a world
 * exists, the server passes the command to the ConnectionManager singleton's ServerConsoleCommand.
 */
using System.IO;

public class NetPackageConsoleCmdServer : NetPackage
{
    private string cmd;

    private int playerEntityId;

    public NetPackageConsoleCmdServer()
    {
       
    }

    public NetPackageConsoleCmdServer(int _playerEntityId, string _cmd)
    {
        playerEntityId = _playerEntityId;
        cmd = _cmd;
    }

    public override NetPackageType GetPackageId()
    {
        return NetPackageType.ConsoleCmdServer;
    }

    public override void read(BinaryReader _br)
    {
        playerEntityId = _br.ReadInt32();
        cmd = _br.ReadString();
    }

    public override void write(BinaryWriter _bw)
    {
        base.write(_bw);
        // The entity id comes before the command string on the wire, and read uses the same order.
        _bw.Write(playerEntityId);
        _bw.Write(cmd);
    }

    public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
    {
        if (_world == null)
        {
            return;
        }
        // The command is attributed to the package's Sender; the playerEntityId read from the
        // stream is not used here.
        SingletonMonoBehaviour<ConnectionManager>.Instance.ServerConsoleCommand(Sender, cmd);
    }

    public override NetPackageDirection GetPackageDirection()
    {
        return NetPackageDirection.ToServer;
    }

    public override int GetLength()
    {
        return 30;
    }
}
