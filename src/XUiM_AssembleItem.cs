/// <summary>
/// The item open in the assemble window and the slot it came from.
/// </summary>
public class XUiM_AssembleItem : XUiModel
{
	public ItemStack CurrentItem;

	public XUiC_ItemStack CurrentItemStackController;
}
