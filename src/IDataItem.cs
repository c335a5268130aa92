/// <summary>
/// A named data item that must supply its own ToString.
/// </summary>
public interface IDataItem
{
	string Name
	{
		get;
	}

	string ToString();
}
