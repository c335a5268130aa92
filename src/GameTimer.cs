/// <summary>
/// The game's clock in ticks, 20 to a second of game time; the GameManager advances it each frame.
/// </summary>
public class GameTimer
{
	public const int cTicksPerSecond = 20;

	public static GameTimer Instance { get; } = new GameTimer();

	public ulong ticks;

	private float partialTicks;

	// Adds the whole ticks that _deltaTime seconds hold and returns how many they were.
	public int Advance(float _deltaTime)
	{
		partialTicks += _deltaTime * cTicksPerSecond;
		int count = (int)partialTicks;
		partialTicks -= count;
		ticks += (ulong)count;
		return count;
	}
}
