/*
 * A config value that cannot be parsed, with the line it is on (-1 if unknown).
 */
using System;

namespace XMLData.Exceptions
{
	public class InvalidValueException : Exception
	{
		public int Line;

		public InvalidValueException(string _message, int _line) : base(_message)
		{
			this.Line = _line;
		}
	}
}
