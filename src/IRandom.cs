/// <summary>
/// Source of random integers between lo and hi; whether the bounds are inclusive is left to the
/// implementer.
/// </summary>
public interface IRandom
{
  int RandomRange(int lo, int hi);
}
