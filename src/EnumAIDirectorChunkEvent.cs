/// <summary>
/// Kinds of AI director chunk events, from campfires through to carcasses.
/// </summary>
public enum EnumAIDirectorChunkEvent
{
    Campfire,
    Forge,
    KillAnimal,
    Sound,
    Smell,
    Carcass,
}
