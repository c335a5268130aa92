/*
 * Shows accuracy as one minus the value, as a truncated whole percentage; a value of 0.153 shows
 * as 84%.
 */
using System;

public class AttributeAccuracy : AttributeBase
{
    public override string GetInfoString(ItemValue _itemValue)
    {
        return String.Format(" {0}: {1:0}%", GetName(), (int)((1-GetValue(_itemValue)) * 100));
    }

    public override string GetColoredInfoString(ItemValue _itemValue)
    {
        return String.Format(" [EFCF99]{0}[-]: [5CE913]{1:0}%[-]", GetName(), (int)((1 - GetValue(_itemValue)) * 100));
    }
}
