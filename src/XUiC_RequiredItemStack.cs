/// <summary>
/// A slot that takes only one kind of item; a refused stack raises FailedSwap. A hidden-locked
/// slot neither gives nor takes.
/// </summary>
public class XUiC_RequiredItemStack : XUiC_ItemStack
{
	public enum RequiredTypes
	{
		Any,
		Tool
	}

	public RequiredTypes RequiredType;

	public bool HiddenLock;

	public event XUiEvent_RequiredSlotFailedSwapEventHandler FailedSwap;

	protected override bool CanSwap(ItemStack _stack)
	{
		// A tool is an item with quality and without parts.
		if (RequiredType == RequiredTypes.Tool && (!_stack.itemValue.HasQuality || ItemClass.GetForId(_stack.itemValue.type).HasParts))
		{
			if (FailedSwap != null)
			{
				FailedSwap(_stack);
			}
			return false;
		}
		return !HiddenLock && base.CanSwap(_stack);
	}

	protected override void OnPressed(OnPressEventArgs _e)
	{
		if (!HiddenLock)
		{
			base.OnPressed(_e);
		}
	}
}
