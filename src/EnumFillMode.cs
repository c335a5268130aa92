/// <summary>
/// Fill modes, with Full at zero followed by Border1 and Border2.
/// </summary>
public enum EnumFillMode
{
    Full = 0,
    Border1,
    Border2
}
