/// <summary>
/// A vending machine: its stock lies in its slots, and its owner and the users let in may change
/// it.
/// </summary>
public class TileEntityVendingMachine : TileEntitySecure
{
	public TileEntityVendingMachine(Chunk _chunk) : base(_chunk)
	{
	}
}
