/// <summary>
/// Owns the shared chunk observers handed out for chunk positions.
/// </summary>
public class SharedChunkObserverCache
{
}
