using System;

/// <summary>
/// Shows the value times 100 as a rounded percentage, so 0.25 shows as 25%, and colors the number
/// with another tag.
/// </summary>
public class AttributeDegradationMin : AttributeBase
{
    public override string GetInfoString(ItemValue _itemValue)
    {
        return String.Format(" {0}: {1:0}%", GetName(), (GetValue(_itemValue) * 100));
    }

    public override string GetColoredInfoString(ItemValue _itemValue)
    {
        return String.Format(" [EFCF99]{0}[-]: [F27D42]{1:0}%[-]", GetName(), (GetValue(_itemValue) * 100));
    }
}
