/*
 * Sends console output or a command from server to client as a line count, that many strings, and
 * an execute flag. With the flag set, the client runs the first line through
 * SdtdConsole.ExecuteSync and shows the result in the GUI console. Otherwise it shows the lines as
 * they are.
 */
using System.Collections.Generic;
using System.IO;

public class NetPackageConsoleCmdClient : NetPackage
{
    private string[] lines;
    private bool bExecute;

    public NetPackageConsoleCmdClient()
    {
       
    }

    public NetPackageConsoleCmdClient(List<string> _lines, bool _bExecute)
    {
        lines = _lines.ToArray();
        bExecute = _bExecute;
    }

    public NetPackageConsoleCmdClient(string _line, bool _bExecute)
    {
        lines = new string[1] { _line };
        bExecute = _bExecute;
    }

    public override NetPackageType GetPackageId()
    {
        return NetPackageType.ConsoleCmdClient;
    }

    public override void read(BinaryReader _br)
    {
        // The count comes before the lines and the flag after them, mirroring write.
        int lineCount = _br.ReadInt32();
        List<string> list = new List<string>();
        for (int i = 0; i < lineCount; i++)
        {
            list.Add(_br.ReadString());
        }
        lines = list.ToArray();
        bExecute = _br.ReadBoolean();
    }

    public override void write(BinaryWriter _bw)
    {
        base.write(_bw);
        _bw.Write(lines.Length);
        for (int i = 0; i < lines.Length; i++)
        {
            _bw.Write(lines[i]);
        }
        _bw.Write(bExecute);
    }

    public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
    {
        if (_world == null)
        {
            return;
        }
        if (bExecute)
        {
            // Only the first line is executed when the flag is set; any lines after it are not
            // used.
            GameManager.Instance.m_GUIConsole.AddLines(SingletonMonoBehaviour<SdtdConsole>.Instance.ExecuteSync(lines[0], null));
        }
        else
        {
            GameManager.Instance.m_GUIConsole.AddLines(lines);
        }
    }

    public override NetPackageDirection GetPackageDirection()
    {
        return NetPackageDirection.ToClient;
    }

    public override int GetLength()
    {
        return 40;
    }
}
