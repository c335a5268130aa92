/// <summary>
/// Takes a spawn request from the AI director and returns the AIDirectorSpawnCreateInfo used to
/// create the spawn.
/// </summary>
public interface IAIDirectorSpawnCallbacks
{
	AIDirectorSpawnCreateInfo SpawnCallback(IAIDirectorSpawnRequest sourceRequest);
}
