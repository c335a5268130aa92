/// <summary>
/// Enumerates entity archetypes, with None as the zero default.
/// </summary>
public enum ArchetypeType
{
    None = 0,
    Player,
    Survivor,
    Bandit,
    Zombie,
    Bear,
    Wolf
}
