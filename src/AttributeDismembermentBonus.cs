/// <summary>
/// Uses every AttributeBase method unchanged, showing the value with one decimal.
/// </summary>
public class AttributeDismembermentBonus : AttributeBase
{
}
