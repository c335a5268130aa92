/// <summary>
/// Broad entity kinds, defaulting to Unknown at zero.
/// </summary>
public enum EntityType
{
    Unknown,
    Player,
    Zombie,
    Animal
}
