/*
 * How strongly a biome shows at a place: the biome's id and a strength 0..1, as sent to clients.
 */
using System.IO;

public struct BiomeIntensity
{
	public static readonly BiomeIntensity Default = new BiomeIntensity { BiomeId = 0, Intensity = 1f };

	public byte BiomeId;
	public float Intensity;

	public void Read(BinaryReader _br)
	{
		BiomeId = _br.ReadByte();
		Intensity = _br.ReadSingle();
	}

	public void Write(BinaryWriter _bw)
	{
		_bw.Write(BiomeId);
		_bw.Write(Intensity);
	}
}
