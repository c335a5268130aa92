/*
 * Returns the element, or the default when the reference is null; limited to reference types.
 */
using UnityEngine;

public static class OptionalParameterExtensions
{
	public static T OrIfNullThen<T>(this T element, T defaultValue) where T : class
	{
		return element ?? defaultValue;
	}
}
