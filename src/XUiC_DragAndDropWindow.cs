/// <summary>
/// Holds the stack picked up with the mouse while it is carried between slots.
/// </summary>
public class XUiC_DragAndDropWindow : XUiController
{
	public static ItemStack CurrentStack = ItemStack.Empty.Clone();
}
