/// <summary>
/// The input slots of a smelting workstation, which count material by weight per forge category.
/// </summary>
public class XUiC_WorkstationMaterialInputGrid : XUiC_WorkstationInputGrid
{
	public float GetWeight(string _materialCategory)
	{
		float weight = 0f;
		for (int i = 0; i < itemControllers.Length; i++)
		{
			ItemStack stack = itemControllers[i].ItemStack;
			if (!stack.IsEmpty())
			{
				ItemClass itemClass = ItemClass.GetForId(stack.itemValue.type);
				if (itemClass.MadeOfMaterial.ForgeCategory == _materialCategory)
				{
					weight += itemClass.GetWeight() * stack.count;
				}
			}
		}
		return weight;
	}
}
