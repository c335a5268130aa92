/*
 * Turns colour text from data files into a Unity Color and back. Parse first tries the rgb(r,g,b)
 * pattern, checks that each component parses as a number within 0 to 1, and scales it to a byte.
 * Any text that doesn't match the pattern goes to Utils.HexToColor instead. Unparse writes the rgb
 * form from the colour's float fields.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using XMLData.Exceptions;

namespace XMLData.Parsers
{
	public static class ColorParser
	{
		/// <summary>
		/// Anchored at both ends and allowing only unsigned decimal numbers (optionally with an
		/// exponent) separated by bare commas, so spaces or a leading sign make the match fail and
		/// send the text to the hex path.
		/// </summary>
		private static readonly Regex rgbColor = new Regex(@"^rgb\((\d*\.?\d+(?:[eE][-+]?\d+)?),(\d*\.?\d+(?:[eE][-+]?\d+)?),(\d*\.?\d+(?:[eE][-+]?\d+)?)\)$");

		public static Color Parse(string _value)
		{
			Match match = ColorParser.rgbColor.Match(_value);
			if (match.Success)
			{
				float redFraction;
				if (!Utils.TryParseFloat(match.Groups[1].Value, out redFraction))
				{
					throw new InvalidValueException("'" + match.Groups[1].Value + "' is not a valid number.", -1);
				}
				if (redFraction < 0f || redFraction > 1f)
				{
					throw new InvalidValueException("Color component outside the valid range [0..1]: " + redFraction, -1);
				}
				float greenFraction;
				if (!Utils.TryParseFloat(match.Groups[2].Value, out greenFraction))
				{
					throw new InvalidValueException("'" + match.Groups[2].Value + "' is not a valid number.", -1);
				}
				if (greenFraction < 0f || greenFraction > 1f)
				{
					throw new InvalidValueException("Color component outside the valid range [0..1]: " + greenFraction, -1);
				}
				float blueFraction;
				if (!Utils.TryParseFloat(match.Groups[3].Value, out blueFraction))
				{
					throw new InvalidValueException("'" + match.Groups[3].Value + "' is not a valid number.", -1);
				}
				if (blueFraction < 0f || blueFraction > 1f)
				{
					throw new InvalidValueException("Color component outside the valid range [0..1]: " + blueFraction, -1);
				}
				// Scaling by 256 and then clamping keeps the top value in byte range: 1 gives 256,
				// clamped to 255, and 0 gives 0.
				byte r = (byte)Math.Min((int)(redFraction * 256f), 255);
				byte g = (byte)Math.Min((int)(greenFraction * 256f), 255);
				byte b = (byte)Math.Min((int)(blueFraction * 256f), 255);
				return new Color32(r, g, b, 255);
			}
			return Utils.HexToColor(_value);
		}

		public static string Unparse(Color _value)
		{
			return string.Format("rgb({0},{1},{2})", _value.r, _value.g, _value.b);
		}
	}
}
