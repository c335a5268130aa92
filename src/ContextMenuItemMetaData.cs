/// <summary>
/// Holds up to five untyped values for a context menu item; any value not passed to the constructor
/// defaults to null.
/// </summary>
public struct ContextMenuItemMetaData
{
	public object metaData1;

	public object metaData2;

	public object metaData3;

	public object metaData4;

	public object metaData5;

	public ContextMenuItemMetaData(object _metaData1 = null, object _metaData2 = null, object _metaData3 = null, object _metaData4 = null, object _metaData5 = null)
	{
		this.metaData1 = _metaData1;
		this.metaData2 = _metaData2;
		this.metaData3 = _metaData3;
		this.metaData4 = _metaData4;
		this.metaData5 = _metaData5;
	}
}
