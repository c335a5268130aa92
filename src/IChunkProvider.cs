/// <summary>
/// Fills a chunk cluster: loads or makes the chunks asked for, unloads and saves them, and holds
/// the prefab and entity spawner decorators of its world.
/// </summary>
public interface IChunkProvider
{
	void RequestChunk(int _x, int _z);

	void UnloadChunk(Chunk _chunk);

	void ReloadAllChunks();

	void SaveAll();

	void Cleanup();

	bool IsDecorationsEnabled();

	void SetDecorationsEnabled(bool _bEnabled);

	DynamicPrefabDecorator GetDynamicPrefabDecorator();

	StaticEntitySpawnerDecorator GetDynamicEntitySpawnerDecorator();
}
