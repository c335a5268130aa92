/*
 * Formats damage values with one optional decimal, both plain and with color tags, and also shows
 * the min-max range and values with a modifier added.
 */
using System;

public class DamageBase : AttributeBase
{
    public override string GetInfoString(ItemValue _itemValue)
    {
        return String.Format(" {0}: {1:0.#}", GetName(), GetValue(_itemValue));
    }

    public override string GetInfoRangeString()
    {
        return String.Format(" {0}: ({1:0.#}-{2:0.#})", GetName(), minValue, maxValue);
    }

    public override string GetInfoStringMod(ItemValue _itemValue, float modAmount)
    {
        return String.Format(" {0}: {1:0.#}", GetName(), (modAmount + GetValue(_itemValue)));
    }

    public override string GetColoredInfoString(ItemValue _itemValue)
    {
        return String.Format(" [EFCF99]{0}[-]: [5CE913]{1:0.#}[-]", GetName(), GetValue(_itemValue));
    }

    public override string GetColoredInfoRangeString()
    {
        // An attribute set up with a 0-0 range gives an empty string rather than a range of 0-0,
        // so nothing is shown for it.
        if (minValue == 0 && maxValue == 0)
            return string.Empty;

        return String.Format(" [EFCF99]{0}[-]: ([5CE913]{1:0.#}-{2:0.#}[-])", GetName(), minValue, maxValue);
    }

    public override string GetColoredInfoStringMod(ItemValue _itemValue, float modAmount)
    {
        return String.Format(" [EFCF99]{0}[-]: [5CE913]{1:0.#}[-]", GetName(), (modAmount + GetValue(_itemValue)));
    }
}
