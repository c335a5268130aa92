/*
 * An empty marker attribute, allowed only on structs; its presence is the whole signal.
 */
using System;

namespace XMLData
{
	[AttributeUsage(AttributeTargets.Struct)]
	public class XmlParserAttribute : Attribute
	{
		public XmlParserAttribute()
		{
		}
	}
}
