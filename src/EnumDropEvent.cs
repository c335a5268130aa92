/// <summary>
/// Drop event kinds of Destroy, Fall or Harvest, with Destroy at zero.
/// </summary>
public enum EnumDropEvent
{
    Destroy,
    Fall,
    Harvest
}
