/*
 * The item config data; its parser numbers items from idOffset on (the first item type after the
 * blocks).
 */
namespace XMLData.Item
{
	public class ItemData
	{
		public static class Parser
		{
			public static int idOffset;
		}
	}
}
