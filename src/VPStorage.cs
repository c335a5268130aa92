/*
 * Storage part whose item-value setter only defers to the VehiclePart base.
 */
using UnityEngine;

public class VPStorage : VehiclePart {
    public VPStorage() {
    }

    public override void SetItemValue(ItemValue _itemValue) {
        base.SetItemValue(_itemValue);
    }
}
