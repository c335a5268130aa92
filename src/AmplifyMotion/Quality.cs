/*
 * Quality levels numbered 0 to 2: Mobile, Standard and SoftEdge_SM3.
 */
namespace AmplifyMotion
{
  public enum Quality
  {
    Mobile,
    Standard,
    SoftEdge_SM3,
  }
}
