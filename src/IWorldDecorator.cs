/// <summary>
/// Decorates a chunk, using three more chunks passed alongside it and an int seed.
/// </summary>
public interface IWorldDecorator
{
  void DecorateChunkOverlapping(World _world, Chunk chunk, Chunk cXp1Z, Chunk cXZp1, Chunk cXp1Zp1, int seed);
}
