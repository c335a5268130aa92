/// <summary>
/// Notified of a tile entity change, together with an int data value.
/// </summary>
public interface ITileEntityChangedListener
{
  void OnTileEntityChanged(TileEntity _te, int _dataObject);
}
