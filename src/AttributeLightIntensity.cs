/// <summary>
/// An item attribute scaling with quality: light intensity.
/// </summary>
public class AttributeLightIntensity : AttributeBase
{
}
