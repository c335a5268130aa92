/// <summary>
/// Gets its signed, colored integer display unchanged from ConsumableBase.
/// </summary>
public class AttributeGainHealth : ConsumableBase
{
}
