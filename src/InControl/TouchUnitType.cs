/*
 * Units for touch measurements: Percent or Pixels.
 */
namespace InControl
{
  public enum TouchUnitType
  {
    Percent,

    Pixels,
  }
}
