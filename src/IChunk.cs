/// <summary>
/// Reads the light and stability of a block of a chunk by chunk-local coordinates.
/// </summary>
public interface IChunk
{
	byte GetLight(int _x, int _y, int _z, Chunk.LIGHT_TYPE _type);

	byte GetStability(int _x, int _y, int _z);
}
