/// <summary>
/// Storage that players own and lock.
/// </summary>
public class TileEntitySecureLootContainer : TileEntitySecure
{
	public TileEntitySecureLootContainer(Chunk _chunk) : base(_chunk)
	{
	}
}
