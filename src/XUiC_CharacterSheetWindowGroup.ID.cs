public partial class XUiC_CharacterSheetWindowGroup
{
	/// <summary>
	/// The group the character sheet opens beside itself: the backpack, with the window selector.
	/// </summary>
	public static string ID = "backpack";
}
