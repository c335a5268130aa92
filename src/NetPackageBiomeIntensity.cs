/*
 * Carries one BiomeIntensity value over the network. write serializes it after the base header and
 * read rebuilds it from the stream. ProcessPackage then stores it as the world's local-player
 * biome intensity, and does nothing when there is no world.
 */
using System.IO;

public class NetPackageBiomeIntensity : NetPackage
{
    private BiomeIntensity biomeIntensity;

    public NetPackageBiomeIntensity()
    {
    }

    public NetPackageBiomeIntensity(BiomeIntensity _biomeIntensity)
    {
        this.biomeIntensity = _biomeIntensity;
    }

    public override NetPackageType GetPackageId()
    {
        return NetPackageType.BiomeIntensity;
    }

    public override void read(BinaryReader _reader)
    {
        // Resets to BiomeIntensity.Default before Read fills the value in from the stream.
        biomeIntensity = BiomeIntensity.Default;
        biomeIntensity.Read(_reader);
    }

    public override void write(BinaryWriter _writer)
    {
        base.write(_writer);
        biomeIntensity.Write(_writer);
    }

    public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
    {
        if (_world == null)
        {
            return;
        }

        _world.LocalPlayerBiomeIntensityStandingOn = biomeIntensity;
    }

    public override int GetLength()
    {
        return 8;
    }
}
