/// <summary>
/// Camera shake strengths ordered from None at zero to Big at three.
/// </summary>
public enum EnumCameraShake
{
    None = 0,
    Tiny = 1,
    Small = 2,
    Big = 3
}
