// Stands in for the game's string-hiding helper: it returns the number as text and decodes nothing.
public static class StringCipher
{
	public static string Get(int _id)
	{
		return _id.ToString();
	}
}
