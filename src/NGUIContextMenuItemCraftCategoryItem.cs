/*
 * Navigator row for a crafting category entry. It greys its text when metaData5 is false and
 * refreshes the crafting window's recipe preview each time it opens its submenu.
 */
using UnityEngine;

public class NGUIContextMenuItemCraftCategoryItem : NGUIContextMenuItemNavigator
{
	public NGUIContextMenuItemCraftCategoryItem() : base()
	{
	}

	public override void PostInitialize()
	{
		if(!(bool)this.metaData.metaData5)
		{
			this.lblContent.color = this.disabledColor;
		}
	}

	protected override void Navigate()
	{
		// This runs GetNavigationData, so the metaData4 callback has already run before
		// selectedRecipe is read below.
		base.Navigate();

		if(NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.Crafting))
		{
			NGuiListCraftableItems _recipesComp = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Crafting).Find("WindowContainer/ListCraftables").GetComponent<NGuiListCraftableItems>();

			_recipesComp.PreviewRecipe(null);
			_recipesComp.PreviewRecipe(ContextMenuLevel.CraftData.selectedRecipe.recipe);
		}
	}
}
