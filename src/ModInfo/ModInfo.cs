namespace ModInfo
{
	/// <summary>
	/// What a mod's XML/ModInfo.xml says about it; an entry the file leaves out is null.
	/// </summary>
	public class ModInfo
	{
		public class Entry
		{
			public string Value;
		}

		public Entry Name;

		public Entry Version;
	}
}
