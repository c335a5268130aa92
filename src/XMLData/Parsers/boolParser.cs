/*
 * Accepts only the exact lower-case strings "true" and "false". "True", " true" or null throw
 * InvalidValueException, and Unparse writes the same two spellings.
 */
using XMLData.Exceptions;

namespace XMLData.Parsers
{
	public static class boolParser
	{
		public static bool Parse(string _value)
		{
			if (_value == "true")
			{
				return true;
			}
			if (_value == "false")
			{
				return false;
			}
			throw new InvalidValueException("Value '" + _value + "' is not a valid boolean value.", -1);
		}

		public static string Unparse(bool _value)
		{
			return (!_value) ? "false" : "true";
		}
	}
}
