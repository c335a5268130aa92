/// <summary>
/// Notified as chunks are added, just before they are removed and just before they are saved.
/// </summary>
public interface IChunkCallback
{
	void OnChunkAdded(Chunk _c);

	void OnChunkBeforeRemove(Chunk _c);

	void OnChunkBeforeSave(Chunk _c);
}
