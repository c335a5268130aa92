/*
 * Handles clicks on one inventory grid slot while an item is carried in
 * NGuiDragAndDropItemRoot.item. The carried item merges into the slot's item, fills an empty slot,
 * or swaps stacks with it; the change is then reported to the grid at Index and a sound plays. The
 * SlotBackground child acts as a hover highlight and is hidden on Awake and on disable.
 * GetDragAndDropItem finds the item in a slot by scanning its direct children.
 */
using UnityEngine;
public class NGuiDragAndDropContainer : MonoBehaviour
{
	public NGuiInvGrid grid;
	/// <summary>
	/// Slot position passed to the grid's OnItemAdded and OnItemRemoved.
	/// </summary>
	public int	Index = 0;
	Transform container;
	Transform background;

	//-------------------------------------------------------------------------
	protected void Awake()
	{
		// Both optional children start hidden; any that are missing are skipped.
		container = transform.Find("Background Container");
		if ((bool)container)
		{
			container.gameObject.SetActive(false);
		}
		background = transform.Find("SlotBackground");
		if ((bool)background)
		{
			background.gameObject.SetActive(false);
		}
	}
	//-------------------------------------------------------------------------
	protected void OnDisable()
	{
		// Clears the hover highlight when the slot is disabled.
		if ((bool)background)
		{
			background.gameObject.SetActive(false);
		}
	}
     
	//-------------------------------------------------------------------------
    protected void OnClick()
    {	
        if (NGuiDragAndDropItemRoot.item == null) return;
        if (! grid.IsDropEnabled())             return;

        int c = 0;
        // Touch -1 is NGUI's left mouse button, which moves the whole stack. Touch -2 is the right
        // button, which moves one item, or half the stack with left shift held, with a minimum of
        // 1: a stack of 7 gives 3, and a stack of 1 gives 1. Any other button does nothing.
        if (UICamera.currentTouchID == -1)  c = NGuiDragAndDropItemRoot.item.GetItemStack().count;
        else
        if (UICamera.currentTouchID == -2)  c = Mathf.Max(1, !Input.GetKey(KeyCode.LeftShift) ? 1 : (NGuiDragAndDropItemRoot.item.GetItemStack().count/2));
        else
        return;

        ItemStack ist = ItemStack.Empty.Clone();

		bool success = false;
        NGuiDragAndDropItem item = GetDragAndDropItem(this.transform);

		int itemStackLimit = ItemClass.GetForId( NGuiDragAndDropItemRoot.item.GetItemStack().itemValue.type ).Stacknumber.Value;
		// Caps the amount at the item class's stack limit; for example, 120 carried with a limit
		// of 100 moves 100.
		c = (c <= itemStackLimit)?(c):(itemStackLimit);

        if (item != null)
        {
		   // A carried stack larger than the limit may not go onto a full stack of its own type,
		   // nor swap with a different type.
		   if(NGuiDragAndDropItemRoot.item.GetItemStack().count>itemStackLimit){
			   if(
			       item.GetItemStack().itemValue.type == NGuiDragAndDropItemRoot.item.GetItemStack().itemValue.type 
			       && item.GetItemStack().count == itemStackLimit
		       )return;
			   if(
			       item.GetItemStack().itemValue.type != NGuiDragAndDropItemRoot.item.GetItemStack().itemValue.type 
			      )return;

		   }
		   // c is passed by ref, so the amount later removed from the carried stack is whatever
		   // AddToItemStack leaves in it.
		   if(item.AddToItemStack(NGuiDragAndDropItemRoot.item.GetItemStack().itemValue, ref c))
		   {
				success = true;
				ist = item.GetItemStack();
            }
        }
        else
        {
			// An empty slot always accepts, so the swap branch below is only reached when item is
			// non-null.
			ist = new ItemStack (NGuiDragAndDropItemRoot.item.GetItemStack().itemValue.Clone(), c);

            item = NGuiInvGrid.SetItemInSlot(grid, this.gameObject, ist);
            NGuiInvGrid.EnableSlotColliders(true);
            success = true;
        }

        if (success)
        {
            NGuiDragAndDropItemRoot.item.DecItemStack(c);
            grid.OnItemAdded(Index, ist);
        }
        else
        {
            // A failed merge swaps the slot's stack with the carried stack. If the grid forbids
            // exchange, the click does nothing and no sound plays.
            if (! grid.IsExchangeable)
            {
                return;
            }
            ItemStack tmp = item.GetItemStack();

            grid.OnItemRemoved(Index);
            grid.OnItemAdded(Index, NGuiDragAndDropItemRoot.item.GetItemStack());

            item.SetItemStack(NGuiDragAndDropItemRoot.item.GetItemStack());
            NGuiDragAndDropItemRoot.item.SetItemStack(tmp);
        }

	   // The grid's PlaceSound takes priority; otherwise the slot item's UIButtonSound is used if
	   // present.
	   if(grid.PlaceSound!=null)
		   NGUITools.PlaySound(grid.PlaceSound);
	   else
		{	
		   UIButtonSound DragAndDropSound = null;
		   if(item!=null)
		   if( (DragAndDropSound = item.GetComponent<UIButtonSound>())!=null)
		   {			
				NGUITools.PlaySound(DragAndDropSound.audioClip, DragAndDropSound.volume, DragAndDropSound.pitch);
			} 
		}
		
    }

	/// <summary>
	/// Tries the player's bag first, then the inventory. Only if both refuse is the stack dropped
	/// in the world at the player's position, with a sound.
	/// </summary>
	void doDropOn(ItemStack stack)
	{
		GameManager gameManager = GameManager.Instance;
		
		EntityPlayerLocal localPlayer = gameManager.World.GetLocalPlayer();
		if (localPlayer.bag.AddItem(stack.Clone()))
		{
			
			return;
		}
		if (localPlayer.inventory.AddItem(stack.Clone()))
		{
			return;
		}
		gameManager.ItemDropServer(stack.Clone(), gameManager.World.GetLocalPlayer().GetPosition(), new Vector3(0.5f, 0.0f, 0.5f), gameManager.World.GetLocalPlayerId(), 60.0f);
		Audio.Manager.PlayInsidePlayerHead("itemdropoutofreach");
	}

	
	
	//-------------------------------------------------------------------------
	public static NGuiDragAndDropItem GetDragAndDropItem(Transform _slot)
	{
		// Returns the first direct child that has an NGuiDragAndDropItem, or null when the slot is
		// empty.
		for(int i = 0; i < _slot.childCount; i++)
		{
			Transform childItem = _slot.GetChild(i);
			if(childItem.GetComponent<NGuiDragAndDropItem>() != null)
			{
				return childItem.GetComponent<NGuiDragAndDropItem>();
			}
		}
		return null;
	}
	//-------------------------------------------------------------------------
	protected void OnHover(bool isOver)
	{
		if ((bool)background)
		{
			background.gameObject.SetActive(isOver);
		}
	}
	public void EnableBackground(bool _bEnable)
	{	
	}
	
} // NGuiDragAndDropContainer
