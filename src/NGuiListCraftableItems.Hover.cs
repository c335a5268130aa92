using UnityEngine;

public partial class NGuiListCraftableItems
{
	// Marks the category button of the shown category (none for null), unmarking the others.
	private void SetHover(Transform _t)
	{
		foreach (Transform button in new Transform[] { btnBasics, btnBuild, btnResources, btnGuns, btnTools, btnCooking, btnMedicine, btnClothing, btnForging, btnFurniture, btnMisc, btnScrap })
		{
			if (button != null)
			{
				NGuiHoverOn(button, button == _t);
			}
		}
	}
}
