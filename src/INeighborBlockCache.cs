/// <summary>
/// Reads blocks and chunks near a base position that Init sets.
/// </summary>
public interface INeighborBlockCache
{
  BlockValue Get(int relx, int absy, int relz);

  IChunk GetChunk(int x, int z);

  IChunk GetNeighborChunk(int x, int z);

  void Init(int _bX, int _bZ);

  void Clear();

  void Cache();
}
