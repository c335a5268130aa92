/// <summary>
/// The tool slots of a workstation; a recipe needing a tool can be made only while it lies here.
/// </summary>
public class XUiC_WorkstationToolGrid : XUiC_ItemStackGrid
{
	public bool HasRequirement(Recipe _recipe)
	{
		for (int i = 0; i < itemControllers.Length; i++)
		{
			if (!itemControllers[i].ItemStack.IsEmpty() && itemControllers[i].ItemStack.itemValue.type == _recipe.craftingToolType)
			{
				return true;
			}
		}
		return false;
	}
}
