/*
 * Maps a material id to its MaterialBlock through MaterialBlock.materials, and maps a block back
 * to its id.
 */
namespace XMLData.Parsers
{
	public static class MaterialBlockParser
	{
		public static MaterialBlock Parse(string _value)
		{
			return MaterialBlock.materials[_value];
		}

		public static string Unparse(MaterialBlock _value)
		{
			return _value.id;
		}
	}
}
