/// <summary>
/// Pairs an entity class id with a float prob and the bounds reqMin and reqMax.
/// </summary>
public struct SEntityClassAndProb
{
  public int entityClassId;
  public float prob;
  public int reqMin;
  public int reqMax;
}
