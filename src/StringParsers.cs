/// <summary>
/// Small tests on text read from config files.
/// </summary>
public static class StringParsers
{
	public static bool StringIsEmpty(string _s)
	{
		return string.IsNullOrEmpty(_s);
	}
}
