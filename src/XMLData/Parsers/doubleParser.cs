/*
 * Parses a double through Utils.TryParseDouble and turns a failure into InvalidValueException
 * quoting the text. Unparse formats with Utils.StandardCulture.
 */
using XMLData.Exceptions;

namespace XMLData.Parsers
{
	public static class doubleParser
	{
		public static double Parse(string _value)
		{
			double result;
			if (Utils.TryParseDouble(_value, out result))
			{
				return result;
			}
			throw new InvalidValueException("Value '" + _value + "' is not a valid number.", -1);
		}

		public static string Unparse(double _value)
		{
			return _value.ToString(Utils.StandardCulture);
		}
	}
}
