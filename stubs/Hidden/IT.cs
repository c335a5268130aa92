// Stands in for the game's string-hiding helper: it returns the number as text and decodes nothing.
namespace A
{
	public static class IT
	{
		public static string CC(int _id)
		{
			return _id.ToString();
		}
	}
}
