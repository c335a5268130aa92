/*
 * Item names of the cooking and smelting tools that decide a workstation's grid layout.
 */
public static class CraftRefs
{
	public const string ToolCampfire = "campfire";

	public const string ToolForge = "forge";

	public const string ToolFryingPan = "fryingPan";

	public const string ToolGrill = "cookingGrill";
}
