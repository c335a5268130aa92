/*
 * Reads and writes a Vector2 as two comma-separated numbers. Each part goes through
 * Utils.TryParseFloat, and a part that fails throws InvalidValueException naming that part.
 */
using System;
using UnityEngine;
using XMLData.Exceptions;

namespace XMLData.Parsers
{
	public static class Vector2Parser
	{
		public static Vector2 Parse(string _value)
		{
			string[] array = _value.Split(new char[]
			{
				','
			});
			// Split keeps empty parts, so "1,2," yields three parts and is rejected here, as is
			// "1" with only one part.
			if (array.Length != 2)
			{
				throw new InvalidValueException("Value '" + _value + "' has the wrong number of components.", -1);
			}
			float x;
			if (!Utils.TryParseFloat(array[0], out x))
			{
				throw new InvalidValueException("'" + array[0] + "' is not a valid number.", -1);
			}
			float y;
			if (!Utils.TryParseFloat(array[1], out y))
			{
				throw new InvalidValueException("'" + array[1] + "' is not a valid number.", -1);
			}
			return new Vector2(x, y);
		}

		public static string Unparse(Vector2 _value)
		{
			// Formats with Utils.StandardCulture rather than the thread's current culture, so the
			// output doesn't vary with the machine's locale.
			return string.Format("{0},{1}", _value.x.ToString(Utils.StandardCulture), _value.y.ToString(Utils.StandardCulture));
		}
	}
}
