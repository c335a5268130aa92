/// <summary>
/// An object that can be pooled: Reset prepares it for reuse, and Cleanup releases it.
/// </summary>
public interface IMemoryPoolableObject
{
	void Reset();

	void Cleanup();
}
