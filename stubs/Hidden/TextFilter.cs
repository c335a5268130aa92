// Stands in for the game's string-hiding helper: it returns the number as text and decodes nothing.
namespace CompressorX
{
	public static class TextFilter
	{
		public static string SmartCompress(int _id)
		{
			return _id.ToString();
		}
	}
}
