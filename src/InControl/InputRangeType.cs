/*
 * Input value ranges named by their endpoints; OneToMinusOne, for example, runs from 1 down to -1.
 */
namespace InControl
{
  public enum InputRangeType
  {
    None,
    MinusOneToOne,
    OneToMinusOne,
    ZeroToOne,
    ZeroToMinusOne,
    OneToZero,
    MinusOneToZero,
    ZeroToNegativeInfinity,
    ZeroToPositiveInfinity,
    Everything
  }
}
