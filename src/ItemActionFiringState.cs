/// <summary>
/// Firing phases of an item action: Off, Start and Loop.
/// </summary>
public enum ItemActionFiringState
{
  Off,
  Start,
  Loop
}
