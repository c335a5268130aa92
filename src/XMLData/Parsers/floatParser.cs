/*
 * Parses a float through Utils.TryParseFloat and turns a failure into InvalidValueException
 * quoting the text. Unparse formats with Utils.StandardCulture.
 */
using XMLData.Exceptions;

namespace XMLData.Parsers
{
	public static class floatParser
	{
		public static float Parse(string _value)
		{
			float result;
			if (Utils.TryParseFloat(_value, out result))
			{
				return result;
			}
			throw new InvalidValueException("Value '" + _value + "' is not a valid number.", -1);
		}

		public static string Unparse(float _value)
		{
			return _value.ToString(Utils.StandardCulture);
		}
	}
}
