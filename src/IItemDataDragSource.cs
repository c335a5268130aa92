/// <summary>
/// A drag source that prices the item stack being dragged from it.
/// </summary>
public interface IItemDataDragSource
{
	int DragSourceGetPrice(ItemStack _data);
}
