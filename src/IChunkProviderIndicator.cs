/// <summary>
/// Gives a chunk provider the next chunk to provide, identified by a long.
/// </summary>
public interface IChunkProviderIndicator
{
	long GetNextChunkToProvide();
}
