/*
 * Type of a game option's value: Bool is 0, Int is 1, String is 2.
 */
using System;

public enum GOValueType
{
	Bool,
	Int,
	String
}
