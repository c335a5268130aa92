/// <summary>
/// Shares one static System.Random, seeded with 1 until Seed replaces it, so runs repeat for a
/// seed; integer Range returns min up to max minus one.
/// </summary>
public sealed class XRandom
{
    private static System.Random random;

    static XRandom()
    {
        random = new System.Random(1);
    }

    public static void Seed(int seed)
    {
        random = new System.Random(seed);
    }

    public static int Range(int min, int max)
    {
        return min + random.Next(max - min);
    }

    public static float Range(float min, float max)
    {
        return (float) (min + random.NextDouble() * (max - min));
    }
}
