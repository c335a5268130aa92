/*
 * Shows the value times 100 as a rounded percentage, so 0.25 shows as 25%, for the wearable
 * attributes that derive from it.
 */
using System;

public class WearableBase : AttributeBase
{
    public override string GetInfoString(ItemValue _itemValue)
    {
        return String.Format(" {0}: {1:0}%", GetName(), (GetValue(_itemValue) * 100));
    }

    public override string GetColoredInfoString(ItemValue _itemValue)
    {
        return String.Format(" [EFCF99]{0}[-]: [5CE913]{1:0}%[-]", GetName(), (GetValue(_itemValue) * 100));
    }
}
