using System;

/// <summary>
/// Shows the value truncated to int, then the localized text under key "xuiDurabilityPerAction", so
/// 3.9 shows as 3. The same layout is used with and without color tags.
/// </summary>
public class AttributeDegradationRate : AttributeBase
{
    public override string GetInfoString(ItemValue _itemValue)
    {
        return String.Format(" {0}: {1:0} {2}"
            , GetName()
            , (int)GetValue(_itemValue)
            , Localization.Get("xuiDurabilityPerAction", string.Empty)
            );
    }

    public override string GetColoredInfoString(ItemValue _itemValue)
    {
        return String.Format(" [EFCF99]{0}[-]: [5CE913]{1:0}[-] {2}"
            , GetName()
            , (int)GetValue(_itemValue)
            , Localization.Get("xuiDurabilityPerAction", string.Empty)
            );
    }
}
