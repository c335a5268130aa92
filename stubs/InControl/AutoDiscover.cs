// Stands in for InControl's AutoDiscover: marks a device profile for the library to find on its own.
using System;

namespace InControl
{
	[AttributeUsage(AttributeTargets.Class)]
	public class AutoDiscover : Attribute
	{
	}
}
