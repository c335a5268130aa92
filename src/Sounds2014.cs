/*
 * Sound name pieces: a cast sound holding ONLY_FOR_REPLACEMENT gets the caster's male or female
 * suffix in its place.
 */
public static class Sounds2014
{
	public const string ONLY_FOR_REPLACEMENT = "#gender";

	public const string CAST_SUFFIX_MALE = "male";

	public const string CAST_SUFFIX_FEMALE = "female";
}
