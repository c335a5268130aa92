/*
 * Marks a method whose time is worth measuring; the timing itself goes through
 * ProfilerUsingFactory.
 */
using System;

namespace CodeProfiler
{
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
	public class ProfileAttribute : Attribute
	{
	}
}
