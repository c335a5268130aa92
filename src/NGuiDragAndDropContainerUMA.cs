/*
 * Handles clicks on the character window while an item is carried. The item goes to the equipment
 * grid whose UISlotName matches the item's UI slot, ignoring case, and always into slot 0 of that
 * grid. Before placing it, the code refuses the item if any equipped item mutes that UI slot. It
 * then merges, fills the empty grid, or swaps, like the grid slot container but without
 * stack-limit or exchange checks.
 */
using UnityEngine;

public class NGuiDragAndDropContainerUMA : MonoBehaviour
{
	public NGuiWdwCharacter characterWindow;
	protected void OnClick()
	{	
		if (NGuiDragAndDropItemRoot.item == null) return;

		int c = 0;
		// Same button rules as the grid slot. Other buttons leave c at 0, so the check below
		// returns.
		if (UICamera.currentTouchID == -1) 	c = NGuiDragAndDropItemRoot.item.GetItemStack().count;
		else
			if (UICamera.currentTouchID == -2) 	c = Mathf.Max(1, !Input.GetKey(KeyCode.LeftShift) ? 1 : (NGuiDragAndDropItemRoot.item.GetItemStack().count/2));
		if (c <= 0) return;

		ItemStack ist = ItemStack.Empty.Clone();
		
		bool success = false;
		ItemClass ic = ItemClass.GetForId(NGuiDragAndDropItemRoot.item.GetItemStack().itemValue.type);
		int slot = 0;
		// Items with no matching equipment grid are ignored.
		NGuiInvGridEquipment targetGrid = GetInvGridFromItem(NGuiDragAndDropItemRoot.item.GetItemStack().itemValue.type);
		
		if(targetGrid==null)
			return;

		//===============Partial overlap logic===========
		string newEquipmentUISlot = NGuiInvGridEquipment.GetUISlot(NGuiDragAndDropItemRoot.item.GetItemStack().itemValue.type);
		// Each equipped item lists the UI slots it mutes. If any of them equals the new item's
		// lowercased slot name, nothing is placed.
		for(int i=0; i<characterWindow.EquipmentSlots.Length; i++)
		{
			ItemValue val = characterWindow.EquipmentSlots[i].GetItemStack() [0].itemValue;
			foreach(string uiSlotName in NGuiInvGridEquipment.GetMutedUISlots(val.type)){
				if(uiSlotName.Equals(newEquipmentUISlot.ToLower()))
					return;
			}
		}
		//==================================================

		NGuiDragAndDropItem item = GetDragAndDropItem(targetGrid.transform);

		if (item != null)
		{
			if(item.AddToItemStack(NGuiDragAndDropItemRoot.item.GetItemStack().itemValue, ref c))
			{
				
				success = true;
				ist = item.GetItemStack();
			}
		}
		else
		{
			ist = new ItemStack (NGuiDragAndDropItemRoot.item.GetItemStack().itemValue, c);
			targetGrid.SetItemInSlot(slot, ist);
			NGuiInvGrid.EnableSlotColliders(true);
			success = true;
		}
		
		if (success)
		{
			NGuiDragAndDropItemRoot.item.DecItemStack(c);
			targetGrid.OnItemAdded(slot, ist);
		}
		else
		{
			// Reached only when an item exists and refused the merge, so the two stacks are
			// swapped.
			ItemStack tmp = item.GetItemStack();
			
			targetGrid.OnItemRemoved(slot);
			targetGrid.OnItemAdded(slot, NGuiDragAndDropItemRoot.item.GetItemStack());
			
			item.SetItemStack(NGuiDragAndDropItemRoot.item.GetItemStack());
			NGuiDragAndDropItemRoot.item.SetItemStack(tmp);
		}
		
		UIButtonSound DragAndDropSound = null;
		if(item!=null)
		if( (DragAndDropSound = item.GetComponent<UIButtonSound>())!=null)
		{
			
			NGUITools.PlaySound(DragAndDropSound.audioClip, DragAndDropSound.volume, DragAndDropSound.pitch);
		} 
		
	}
	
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
	
	/// <summary>
	/// Linear search comparing lowercased slot names; returns null when no grid matches.
	/// </summary>
	protected NGuiInvGridEquipment GetInvGridFromItem(int _itemType){
		for(int i=0; i<characterWindow.EquipmentSlots.Length; i++){
			NGuiInvGridEquipment curInvGrid = characterWindow.EquipmentSlots[i];
			if(NGuiInvGridEquipment.GetUISlot(_itemType).ToLower().Equals(curInvGrid.UISlotName.ToLower()))
				return curInvGrid;
		}
		return null;
	}
	
	
	//-------------------------------------------------------------------------
	public static NGuiDragAndDropItem GetDragAndDropItem(Transform _slot)
	{
		// The grid's item sits three levels down the first-child chain, and only the children of
		// that deepest level are scanned. GetChild throws if any level is missing.
		_slot=_slot.GetChild(0);
		_slot=_slot.GetChild(0);
		_slot=_slot.GetChild(0);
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
}
