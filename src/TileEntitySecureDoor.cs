/// <summary>
/// A door that players own and lock; it holds no items.
/// </summary>
public class TileEntitySecureDoor : TileEntitySecure
{
	public TileEntitySecureDoor(Chunk _chunk) : base(_chunk)
	{
	}
}
