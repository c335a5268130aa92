/// <summary>
/// A flowing liquid block; the flow updates of all liquid blocks share a budget per second.
/// </summary>
public class BlockLiquidv2 : Block
{
	public static int blockUpdatesPerSecond = 1000;

	public static int blockUpdates = 1000;
}
