/*
 * Reads and writes a Vector3 as three comma-separated numbers. Each part goes through
 * Utils.TryParseFloat, and a part that fails throws InvalidValueException naming it.
 */
using System;
using UnityEngine;
using XMLData.Exceptions;

namespace XMLData.Parsers
{
	public static class Vector3Parser
	{
		public static Vector3 Parse(string _value)
		{
			string[] array = _value.Split(new char[]
			{
				','
			});
			// Split keeps empty parts, so "1,2,3," yields four parts and is rejected here, as is
			// "1,2".
			if (array.Length != 3)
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
			float z;
			if (!Utils.TryParseFloat(array[2], out z))
			{
				throw new InvalidValueException("'" + array[2] + "' is not a valid number.", -1);
			}
			return new Vector3(x, y, z);
		}

		public static string Unparse(Vector3 _value)
		{
			// Each component is formatted with Utils.StandardCulture, not the current culture, so
			// the output doesn't depend on the machine's locale.
			return string.Format("{0},{1},{2}", _value.x.ToString(Utils.StandardCulture), _value.y.ToString(Utils.StandardCulture), _value.z.ToString(Utils.StandardCulture));
		}
	}
}
