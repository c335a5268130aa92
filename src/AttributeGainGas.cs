/// <summary>
/// Gets its signed, colored integer display unchanged from ConsumableBase.
/// </summary>
public class AttributeGainGas : ConsumableBase
{
}
