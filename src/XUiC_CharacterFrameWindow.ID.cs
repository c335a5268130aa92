public partial class XUiC_CharacterFrameWindow
{
	/// <summary>
	/// The character sheet's name in the window selector (its window group's name).
	/// </summary>
	public static string ID = "character";
}
