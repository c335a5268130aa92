/// <summary>
/// A factor for the score (Dralemex) multiplier stats.
/// </summary>
public enum EnumMultiplyer
{
	One = 1
}
