using System.Text;
using UnityEngine;

public class VPLock : VehiclePart {
    public VPLock() {
    }

    public override void SetItemValue(ItemValue _itemValue) {
        this.itemValue = _itemValue.Clone();

        if (itemValue.type != 0 && itemValue != ItemValue.None) {
            //this changes the owner and locks the vehicle and zeroes the password
            if (GameManager.Instance.windowManager.IsWindowOpen(GUIWindowVehicle.ID)) {//fire this up if we are in gui, ignore at game start
                vehicle.entity.SetOwner(GamePrefs.GetString(EnumGamePrefs.PlayerId));
                vehicle.entity.isLocked = true;
                vehicle.PasswordHash = 0;
            }
        } else {//changes the owner to an invalid and unlocks the vehicle
            if (GameManager.Instance.windowManager.IsWindowOpen(GUIWindowVehicle.ID)) {//fire this up if we are in gui, ignore at game start
                vehicle.OwnerId = -1;
                vehicle.entity.isLocked = false;
                vehicle.PasswordHash = 0;
            }
        }
    }
}
