using System.IO;

public class NetPackageBiomeIntensity : NetPackage
{
    private BiomeIntensity _bi;

    public NetPackageBiomeIntensity()
    {
    }

    public NetPackageBiomeIntensity(BiomeIntensity _bi)
    {
        this._bi = _bi;
    }

    public override NetPackageType GetPackageId()
    {
        return NetPackageType.BiomeIntensity;
    }

    public override void read(BinaryReader _reader)
    {
        _bi = BiomeIntensity.Default;
        _bi.Read(_reader);
    }

    public override void write(BinaryWriter _writer)
    {
        base.write(_writer);
        _bi.Write(_writer);
    }

    public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
    {
        if (_world == null)
        {
            return;
        }

        _world.LocalPlayerBiomeIntensityStandingOn = _bi;
    }

    public override int GetLength()
    {
        return 8;
    }
}
