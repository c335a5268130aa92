/*
 * Sends a named config file's bytes from server to client with compression on. The wire form is
 * the name, an Int32 byte count, then the raw bytes. ProcessPackage passes name and data to the
 * callback's ConfigFileReceived without needing a world.
 */
using System.IO;

public class NetPackageConfigFile : NetPackage
{
    public override bool Compress
    {
        get
        {
            return true;
        }
    }

    private string fileName;

    private byte[] data;
    
    public NetPackageConfigFile()
    {
    }

    public NetPackageConfigFile(string _name, byte[] _data)
    {
        fileName = _name;
        data = _data;
    }

    public override NetPackageType GetPackageId()
    {
        return NetPackageType.ConfigFile;
    }

    public override void read(BinaryReader _reader)
    {
        fileName = _reader.ReadString();
        int size = _reader.ReadInt32();
        Stream stream = _reader.BaseStream;
        // A negative size, or on a seekable stream a size larger than the bytes left, throws
        // EndOfStreamException before any buffer is allocated.
        if (size < 0 || (stream.CanSeek && size > stream.Length - stream.Position))
        {
            throw new EndOfStreamException();
        }
        data = _reader.ReadBytes(size);
    }

    public override void write(BinaryWriter _writer)
    {
        base.write(_writer);
        _writer.Write(fileName);
        _writer.Write(data.Length);
        _writer.Write(data);
    }
   

    public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
    {
        _netConnectionCallback.ConfigFileReceived(fileName, data);
    }

    public override int GetLength()
    {
        // The estimate counts two bytes per name character plus the data; a 10-character name with
        // 100 bytes gives 120.
        return fileName.Length * 2 + data.Length;
    }

    public override NetPackageDirection GetPackageDirection()
    {
        return NetPackageDirection.ToClient;
    }
}
