/*
 * Context menu entry that eats, drinks, heals with or reads the selected item by briefly holding a
 * copy in inventory slot 8 and executing it there. PostInitialize decides whether the entry is
 * clickable from the action's food, water or recipe state, and Update can enable it later if that
 * changes. The static UIContextMenuManager.isConsuming flag keeps other entries disabled until a
 * ConsumeHelper object, created by ExecuteAction, restores the previously held slot after 2.4 real
 * seconds and clears the flag.
 */
using UnityEngine;
using Audio;
using System;

public class NGUIContextMenuItemConsume : ContextMenuItem
{
    /// <summary>
    /// Stored as an int in metaData2; it picks the icon and label, and Heal stays usable even when
    /// food and water are full.
    /// </summary>
    public enum ConsumeType
    {
        None = 0,
        Eat = 1,
        Drink = 2,
        Heal = 3,
        Read = 4
    }

	/// <summary>
	/// Taken from the eat action's Consume setting and always true for recipes; when set, one item
	/// is removed from the source stack on use.
	/// </summary>
	private bool consumeOnUse;
	/// <summary>
	/// Marks an entry that started disabled so Update keeps rechecking whether it can be enabled.
	/// </summary>
	private bool useImmediatly;
	private ItemActionEat itemActionEat;
	private ItemActionLearnRecipe itemActionRecipe;
	private bool isUsable = true;

    public override void PostInitialize()
    {
        base.PostInitialize();

        EntityPlayerLocal localPlayer = GameManager.Instance.World.GetLocalPlayer();
        // metaData1 is the index of the action on the item's class; metaData2 is the consume type.
        ItemAction itemAction = ItemClass.GetForId(contextMenuManager.GetItemStack().itemValue.type).Actions[(int)metaData.metaData1];
		NGUIContextMenuItemConsume.ConsumeType consumeType = (NGUIContextMenuItemConsume.ConsumeType)((int)metaData.metaData2);

        //Check if consume requirements are met
		itemActionEat = itemAction as ItemActionEat;
		itemActionRecipe = itemAction as ItemActionLearnRecipe;
        if (itemActionEat != null)
        {
            // An eat action is unusable only when every gain it offers is already full, for
            // example food full and GainWater 0; a Heal entry remains usable in that case.
            isUsable = ((itemActionEat.GainFood <= 0 || localPlayer.foodStat.IsFilledUp()) && (itemActionEat.GainWater <= 0 || localPlayer.drinkStat.IsFilledUp())) ? consumeType == NGUIContextMenuItemConsume.ConsumeType.Heal : true;
			consumeOnUse = itemActionEat.Consume;
			useImmediatly = !isUsable;
		}
		if (itemActionRecipe != null)
		{
			isUsable = false;
			consumeOnUse = true;

			bool hasRecipeToUnlock = false;
			// Reading is usable only when at least one listed recipe still returns locked recipes.
			for (int i = 0; i < itemActionRecipe.RecipesToLearn.Length; i++)
			{
				Recipe[] recipe = CraftingManager.GetLockedRecipes(itemActionRecipe.RecipesToLearn[i]);
				for(int r = 0; r < recipe.Length; r ++)
				{
					hasRecipeToUnlock = true;
					break;
				}
			}
			if (hasRecipeToUnlock) 
			{
				isUsable = true;
			}
		}
		// While another consume is running, the entry starts disabled and is left for Update to
		// enable.
		if (UIContextMenuManager.isConsuming) {
			isUsable = false;
			useImmediatly = true;
		}
		if (!isUsable)
		{
			this.backgroundHighlight.GetComponent<BoxCollider>().enabled = false;
			this.icon.color = this.disabledColor;
			this.lblContent.color = this.disabledColor;
		}
    }

    protected override void Update()
    {
        // If the item the menu was opened for is gone or empty, the whole menu closes.
        if (contextMenuManager.GetItem() == null || contextMenuManager.GetItem().GetItemStack() == null || contextMenuManager.GetItem().GetItemStack().IsEmpty())
        {
            UIContextMenuManager.HideContextMenu();
            return;
        }

        base.Update();

        // Rechecks the same conditions as PostInitialize once no consume is running; this path
        // only enables the entry and never disables it again.
        if (useImmediatly && !UIContextMenuManager.isConsuming)
        {
            if(itemActionEat != null)
            {
				EntityPlayerLocal localPlayer = GameManager.Instance.World.GetLocalPlayer();
				NGUIContextMenuItemConsume.ConsumeType consumeType = (NGUIContextMenuItemConsume.ConsumeType)((int)this.metaData.metaData2);
                this.isUsable = ((itemActionEat.GainFood <= 0 || localPlayer.foodStat.IsFilledUp()) && (itemActionEat.GainWater <= 0 || localPlayer.drinkStat.IsFilledUp())) ? consumeType == NGUIContextMenuItemConsume.ConsumeType.Heal : true;
            }
			if (itemActionRecipe != null)
			{
				isUsable = false;
				
				for (int i = 0; i < itemActionRecipe.RecipesToLearn.Length; i++)
				{
					Recipe[] recipe = CraftingManager.GetLockedRecipes(itemActionRecipe.RecipesToLearn[i]);
					for(int r = 0; r < recipe.Length; r ++)
					{
						isUsable = true;
						break;
					}
				}
			}

			
			if (isUsable) 
			{
				this.backgroundHighlight.GetComponent<BoxCollider>().enabled = true;
				this.icon.color = Color.white;
				this.lblContent.color = Color.white;
			}
        }
    }

    protected override bool ExecuteAction()
    {
        if (!base.ExecuteAction())
            return true;

        // Returning false here, unlike the early return above, reports that nothing was consumed.
        if (!this.isUsable)
            return false;

        EntityPlayerLocal localPlayer = GameManager.Instance.World.GetLocalPlayer();
        ItemStack itemStack = contextMenuManager.GetItemStack();
        // Remembered so the helper can restore focus and the held item afterwards.
        int curIdx = localPlayer.inventory.GetFocusedItemIdx();
        //Set controlled item in player inventory
        localPlayer.inventory.SetItem(8, new ItemStack(itemStack.itemValue.Clone(), 2));
		localPlayer.inventory.SetHoldingItemIdxNoHolsterTime(8);
		localPlayer.inventory.SetFocusedItemIdx(8);
        localPlayer.inventory.OnUpdate();
        localPlayer.inventory.Execute(1, true);
        UIContextMenuManager.isConsuming = true;

        if (consumeOnUse)
        {
            //Remove consumed stack from source
            ItemStack newStack = (itemStack.count > 1 ? new ItemStack(itemStack.itemValue.Clone(), (itemStack.count - 1)) : ItemStack.Empty.Clone());
            this.contextMenuManager.GetItemContainer().grid.OnItemCountChanged(this.contextMenuManager.GetItemContainer().Index, newStack.count);
            if(!newStack.IsEmpty())
                this.contextMenuManager.GetItemContainer().grid.OnItemAdded(this.contextMenuManager.GetItemContainer().Index, newStack);
            else
                this.contextMenuManager.GetItemContainer().grid.OnItemRemoved(this.contextMenuManager.GetItemContainer().Index);

            this.contextMenuManager.GetItemContainer().grid.SetItemInSlot(this.contextMenuManager.GetItemContainer().Index, newStack);
            this.contextMenuManager.GetItemContainer().grid.UpdateContent();
        }

        // The helper is a new scene object that outlives this menu entry and undoes the slot 8
        // setup.
        new GameObject("Consume-Helper").AddComponent<ConsumeHelper>().Init(contextMenuManager, localPlayer, curIdx);
        return true;
    }

    protected override string GetIconSpriteName()
    {
        // ConsumeType.None yields an empty sprite name, and GetText below likewise returns an
        // empty string for it.
        string returnValue = string.Empty;
        ConsumeType consumeType = (ConsumeType)((int)this.metaData.metaData2);
        if(consumeType == ConsumeType.Eat)
        {
            returnValue = "ba_Eat";
        }
        else if(consumeType == ConsumeType.Drink)
        {
            returnValue = "ba_Drink";
        }
        else if (consumeType == ConsumeType.Heal)
        {
            returnValue = "ba_Heal";
        }
        else if (consumeType == ConsumeType.Read)
        {
            returnValue = "ba_Read";
        }
        return returnValue;
    }

    protected override string GetText()
    {
        string returnValue = string.Empty;
        ConsumeType consumeType = (ConsumeType)((int)this.metaData.metaData2);
        if (consumeType == ConsumeType.Eat)
        {
            returnValue = Localization.Get("xuiContextmenuEat", string.Empty);
        }
        else if (consumeType == ConsumeType.Drink)
        {
            returnValue = Localization.Get("xuiContextmenuDrink", string.Empty);
        }
        else if (consumeType == ConsumeType.Heal)
        {
            returnValue = Localization.Get("xuiContextmenuHeal", string.Empty);
        }
        else if (consumeType == ConsumeType.Read)
        {
            returnValue = Localization.Get("xuiContextmenuRead", string.Empty);
        }
        return returnValue;
    }

	/// <summary>
	/// MonoBehaviour that waits a fixed real-time delay after a consume, then restores the
	/// inventory and destroys its own GameObject.
	/// </summary>
	private class ConsumeHelper : MonoBehaviour
	{
        private EntityPlayerLocal player;
        private float destroyTime;
        private bool played;
        private UIContextMenuManager contextMenuManager;
        private int previousItemIdx = -1;

		public void Init(UIContextMenuManager manager, EntityPlayerLocal localPlayer, int itemIdx)
        {
            this.contextMenuManager = manager;
            this.player = localPlayer;
            this.previousItemIdx = itemIdx;
			// realtimeSinceStartup ignores Time.timeScale, so the 2.4 second wait runs in real
			// time even when game time is scaled.
			destroyTime = (Time.realtimeSinceStartup + 2.4f);
        }

		protected void Update()
        {
            // Zero marks a helper that has already finished or was never initialised.
            if (destroyTime == 0)
                return;

            if (Time.realtimeSinceStartup >= destroyTime)
            {
                // Cleared first so the restore runs only once even though Destroy takes effect at
                // the end of the frame.
                destroyTime = 0;
				player.inventory.SetItem(8, ItemStack.Empty.Clone());
                player.inventory.SetFocusedItemIdx(previousItemIdx);
                player.inventory.SetHoldingItemIdxNoHolsterTime(previousItemIdx);
                player.inventory.OnUpdate ();
				// Releasing the static flag lets other consume entries enable themselves in their
				// Update.
				UIContextMenuManager.isConsuming = false;
                UnityEngine.Object.Destroy(base.gameObject);
            }
        }
	}
}
