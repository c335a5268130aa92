/*
 * An identity pass-through, so strings fit the same Parse/Unparse pattern as the other types.
 */
namespace XMLData.Parsers
{
	public static class stringParser
	{
		public static string Parse(string _value)
		{
			return _value;
		}

		public static string Unparse(string _value)
		{
			return _value;
		}
	}
}
