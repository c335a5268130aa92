/// <summary>
/// Turns any value into a display string.
/// </summary>
public interface IDataItemFormatter
{
	string ToString(object _value);
}
