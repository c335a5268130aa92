/// <summary>
/// Game modes numbered from Survival at one, so zero matches no declared mode.
/// </summary>
public enum EnumGameMode
{
    Survival = 1,
    Creative,
    Deathmatch,
    Horde,
    SurvivalPVP,
    SurvivalSP,
    SurvivalMP,
    EditWorld
}
