using System;

/// <summary>
/// Shows the value rounded to a whole number and followed by the localized text under key
/// "xuiHarvestingBlocks", so 4.6 shows as 5. The number is turned into a string with ToString("0")
/// before it goes into the format.
/// </summary>
public class AttributeFalloffRange : AttributeBase
{
    public override string GetInfoString(ItemValue _itemValue)
    {
        return String.Format(" {0}: {1:0} {2}"
            , GetName()
            , GetValue(_itemValue).ToString("0")
            , Localization.Get("xuiHarvestingBlocks", string.Empty)
            );
    }

    public override string GetColoredInfoString(ItemValue _itemValue)
    {
        return String.Format(" [EFCF99]{0}[-]: [5CE913]{1:0}[-] {2}"
            , GetName()
            , GetValue(_itemValue).ToString("0")
            , Localization.Get("xuiHarvestingBlocks", string.Empty)
            );
    }
}
