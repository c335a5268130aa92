/// <summary>
/// Pairs a variable name string with a float radius value.
/// </summary>
public struct BlockRadiusEffect
{
    public string variable;
    public float radius;
}
