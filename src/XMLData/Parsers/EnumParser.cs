/*
 * Converts enum values to and from their names; Enum.Parse is case-sensitive and throws
 * ArgumentException on an unknown name.
 */
using System;

namespace XMLData.Parsers
{
	public static class EnumParser
	{
		public static TEnum Parse<TEnum>(string _value)
		{
			return (TEnum)Enum.Parse(typeof(TEnum), _value);
		}

		public static string Unparse<TEnum>(TEnum _value)
		{
			return _value.ToString();
		}
	}
}
