/*
 * Installs a carried item as a vehicle part. The item's class must name a vehicle slot type, and
 * the item goes into an empty part whose slot type matches. One item is taken from the carried
 * stack, and the vehicle window is reinitialized to show the change.
 */
using UnityEngine;

public class NGuiDragAndDropContainerVehicle : MonoBehaviour
{
	public NGuiWdwVehicle vehicleWindow;
	protected void OnClick()
	{	
		if (NGuiDragAndDropItemRoot.item == null) return;

		int c = 0;
		if (UICamera.currentTouchID == -1) 	c = NGuiDragAndDropItemRoot.item.GetItemStack().count;
		else
			if (UICamera.currentTouchID == -2) 	c = Mathf.Max(1, !Input.GetKey(KeyCode.LeftShift) ? 1 : (NGuiDragAndDropItemRoot.item.GetItemStack().count/2));
		
		ItemStack ist = ItemStack.Empty.Clone();
		
		bool success = false;
		ItemClass ic = ItemClass.GetForId(NGuiDragAndDropItemRoot.item.GetItemStack().itemValue.type);
		int slot = -1;
		string newEquipmentUISlot = NGuiInvGridEquipment.GetUISlot(NGuiDragAndDropItemRoot.item.GetItemStack().itemValue.type);
		if(ic.VehicleSlotType == string.Empty || ic.VehicleSlotType == "")
			return;

		Vehicle vehicle = vehicleWindow.GetVehicle();
		// A part whose item type is 0 is empty. The last matching empty part wins: if parts 1 and
		// 3 both fit, slot is 3.
		for(int i=0; i<vehicle.GetParts().Count; i++){
			ItemValue val = vehicle.GetParts()[i].GetItemValue();
			if(val.type == 0){
				if(vehicle.GetParts()[i].GetSlotType() == ic.VehicleSlotType)
					slot=i;
			}
		}
		if(slot<0)
			return;

		vehicle.SetPartInSlot(vehicle.GetParts()[slot].GetTag(), NGuiDragAndDropItemRoot.item.GetItemStack().itemValue);
		NGuiInvGrid.EnableSlotColliders(true);
		success = true;

		if (success)
		{
			NGuiDragAndDropItemRoot.item.DecItemStack(1);
			vehicleWindow.Initialize();
		}
	}
	
	//-------------------------------------------------------------------------
	public static NGuiDragAndDropItem GetDragAndDropItem(Transform _slot)
	{
		// Uses the same three-level first-child descent as the character window container before
		// scanning children.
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
