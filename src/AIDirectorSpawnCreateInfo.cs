/// <summary>
/// What a spawn callback answers to a queued director spawn request, for creating the spawn.
/// </summary>
public class AIDirectorSpawnCreateInfo
{
}
