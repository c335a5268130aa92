/// <summary>
/// Application lifecycle states from empty and booting through menu, loading, play, unloading.
/// </summary>
public enum EnumAppState
{
    EmptyState,
    BootingState,
    MainMenuState,
    LoadingState,
    InGameState,
    UnloadingState
}
