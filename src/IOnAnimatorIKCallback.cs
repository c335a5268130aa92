/// <summary>
/// Lets an object receive animator IK passes for a given layer index.
/// </summary>
public interface IOnAnimatorIKCallback
{
  void OnAnimatorIK(int layerIndex);
}
