/// <summary>
/// Truncates the value to int and passes it to formatColorBasedOnValue, giving a signed, colored
/// number.
/// </summary>
public class ConsumableBase : AttributeBase
{
    public override string GetInfoString(ItemValue _itemValue)
    {
        return this.formatColorBasedOnValue(GetName(), (int)GetValue(_itemValue));
    }
}
