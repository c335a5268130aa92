/*
 * Base for item attributes. Setup stores a min-max range, an optional part slot and two
 * parameters, and GetValue maps the item's quality onto that range. calculateOutputValue turns
 * quality into a factor and lerps between min and max, GetValue clamps the result, and the info
 * string methods format it under a localized name. The static GetVal and GetBuff helpers look up
 * the item's class, or the classes of its parts, and pick attributes by exact runtime type.
 */
using System;
using UnityEngine;

public class AttributeBase
{
    /// <summary>
    /// Quality at which the quality factor reaches 1, so quality 300 gives a factor of 0.5.
    /// </summary>
    public const float MAX_QUALITY  = 600f;
    protected ItemClass parent;
    protected ItemClass.EnumParts part;
    protected float minValue;
    protected float maxValue;
    protected string param1;
    protected string param2;

    /// <summary>
    /// The localization key is the type name with "Attribute" replaced by "_", so AttributeWeight
    /// looks up "_Weight".
    /// </summary>
    public virtual string GetName()
    {
        return Localization.Get(GetType().Name.Replace("Attribute", "_"), string.Empty);
    }

    public virtual void Setup(ItemClass _parent, ItemClass.EnumParts _part, float _min, float _max, string _param1 = "", string _param2 = "")
    {
        this.parent = _parent;
        this.part = _part;
        this.minValue = _min;
        this.maxValue = _max;
        this.param1 = _param1;
        this.param2 = _param2;
    }

    /// <summary>
    /// With a part slot set and that part present, the factor is the mean of the part and item
    /// quality fractions, pulled to within 0.25 of the part's fraction; otherwise only item quality
    /// counts.
    /// </summary>
    protected virtual float calculateOutputValue(ItemValue _itemValue)
    {
        float factor = 1;
        if (part != ItemClass.EnumParts.None && _itemValue.Parts[(int)part] != null)
        {
            float partfactor = _itemValue.Parts[(int)part].Quality / MAX_QUALITY;
            factor = (partfactor + _itemValue.Quality / MAX_QUALITY) / 2;
            // Part quality 600 and item quality 0 give partfactor 1.0 and mean 0.5; the gap of 0.5
            // exceeds 0.25, so the factor becomes 0.75.
            if (partfactor - factor > 0.25f) factor = partfactor - 0.25f;
            else if (partfactor - factor < -0.25f) factor = partfactor + 0.25f;
        }
        else
        {
            factor = (_itemValue.Quality / MAX_QUALITY);
        }

        return Mathf.Lerp(minValue, maxValue, factor);
    }

    public virtual float GetValue(ItemValue _itemValue)
    {
        float value = calculateOutputValue(_itemValue);
        // The clamp works whichever way round min and max were given, so a range set up as 10 to 2
        // still keeps results within 2..10.
        if (this.maxValue > this.minValue)
            return Mathf.Clamp(value, this.minValue, this.maxValue); 
        else if (this.maxValue < this.minValue)
            return Mathf.Clamp(value, this.maxValue, this.minValue); 
        else
            return value;

    }

    public virtual string GetInfoString(ItemValue _itemValue) 
    {
        return String.Format(" {0}: {1:0.#}", GetName(), GetValue(_itemValue));
    }

    public virtual string GetInfoStringMod(ItemValue _itemValue, float modAmount) 
    {
        return String.Format(" {0}: {1:0.#}", GetName(), (modAmount + GetValue(_itemValue)));
    }

    public virtual string GetInfoRangeString()
    {
        return String.Format(" {0}: ({1:0.#}-{2:0.#})", GetName(), minValue, maxValue);
    }
    
    public virtual string GetColoredInfoString(ItemValue _itemValue)
    {
        return String.Format(" [EFCF99]{0}[-]: [5CE913]{1:0.#}[-]", GetName(), GetValue(_itemValue));
    }

    public virtual string GetColoredInfoStringMod(ItemValue _itemValue, float modAmount)
    {
        return String.Format(" [EFCF99]{0}[-]: [5CE913]{1:0.#}[-]", GetName(), (modAmount + GetValue(_itemValue)));
    }

    public virtual string GetColoredInfoRangeString()
    {
        return String.Format(" [EFCF99]{0}[-]: ([5CE913]{1:0.#}-{2:0.#}[-])", GetName(), minValue, maxValue);
    }

    /// <summary>
    /// Returns the GetVal result of the first attribute on the item's class whose type is exactly
    /// AttributeApplyBuff, or null for item type 0 or when there is no such attribute.
    /// </summary>
    public static MultiBuffClassAction GetBuff(ItemValue _itemValue)
    {
        if (_itemValue.type == 0)
            return null;
        
        for (int i = 0; i < ItemClass.GetForId(_itemValue.type).Attributes.Count; i++)
            if (ItemClass.GetForId(_itemValue.type).Attributes[i].GetType().Equals(typeof(AttributeApplyBuff)))
                return ((AttributeApplyBuff)ItemClass.GetForId(_itemValue.type).Attributes[i]).GetVal(_itemValue);

        return null;
    }



    public static float GetVal<T>(ItemValue _itemValue)
    {
        return GetVal<T>(_itemValue, 0f);
    }

    /// <summary>
    /// The float total is cast to int, so 7.9 comes back as 7.
    /// </summary>
    public static int GetVal<T>(ItemValue _itemValue, int _default)
    {
        return (int)GetVal<T>(_itemValue, (float)_default);
    }

    /// <summary>
    /// Sums GetValue of every attribute whose type is exactly T, not a subclass of it. Items with
    /// parts are searched across their parts' classes and items without parts across their own
    /// class, which requires HasQuality. Two parts each carrying a T worth 10 and 15 give 25.
    /// </summary>
    public static float GetVal<T>(ItemValue _itemValue, float _default)
    {
        if (_itemValue == null)
            return _default;
        
        var tmpItemClass = ItemClass.GetForId(_itemValue.type);
        if (tmpItemClass == null)
            return _default;

        if (!_itemValue.HasQuality && !tmpItemClass.HasParts)
        {
            return _default;
        }

        float total = 0;

        bool found = false;

        if (tmpItemClass.HasParts)
        {
            for (int i = 0; i < _itemValue.Parts.Length; i++)
            {
                if (_itemValue.Parts[i] == null)
                    continue;

                var itemClassPart = ItemClass.GetForId(_itemValue.Parts[i].type);
                if (itemClassPart == null)
                    continue;

                for (int j = 0; j < itemClassPart.Attributes.Count; j++)
                {
                    if (itemClassPart.Attributes[j] != null && itemClassPart.Attributes[j].GetType().Equals(typeof(T)))
                    {
                        // Each part's attribute is evaluated against the whole item value; the
                        // attribute's own part slot chooses which part quality it uses.
                        total += itemClassPart.Attributes[j].GetValue(_itemValue);
                        found = true;
                    }
                }
            }
        }
        else if(_itemValue.HasQuality)
        {
            for (int i = 0; i < tmpItemClass.Attributes.Count; i++)
            {

                if (tmpItemClass.Attributes[i] != null && tmpItemClass.Attributes[i].GetType().Equals(typeof(T)))
                {
                    total += tmpItemClass.Attributes[i].GetValue(_itemValue);
                    found = true;
                }
            }
        }

        // Without any match the default is returned, not zero.
        if (!found)
            total = _default;

        return total;
    }

    protected string formatColorBasedOnValue(string _title, int _value) 
    {
        return formatColorBasedOnValue(_title, (float)_value, false);
    }

    protected string formatColorBasedOnValue(string _title, float _value) 
    {
        return formatColorBasedOnValue(_title, _value, false);
    }
    
    /// <summary>
    /// Positive values get a plus sign and the first color tag, negative values the second tag;
    /// _reverse swaps the two. Zero uses the first tag with no sign.
    /// </summary>
    protected string formatColorBasedOnValue(string _title, float _value, bool _reverse)
    {
        if ((!_reverse && _value > 0) || (_reverse && _value < 0))
        {
            return string.Format(" [EFCF99]{0}[-]: [5CE913]+{1:0.#}[-]"
                , _title
                , _value
                );
        }
        else if ((!_reverse && _value < 0) || (_reverse && _value > 0))
        {
            return string.Format(" [EFCF99]{0}[-]: [F27D42]{1:0.#}[-]"
                , _title
                , _value
                );
        }
        else
        {
            return string.Format(" [EFCF99]{0}[-]: [5CE913]{1:0.#}[-]"
                , _title
                , _value
                );
        }
    }
}
