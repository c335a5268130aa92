/*
 * Nine anchor points for touch controls, grouped into left, center and right columns.
 */
namespace InControl
{
  public enum TouchControlAnchor
  {
    TopLeft,
    CenterLeft,
    BottomLeft,

    TopCenter,
    Center,
    BottomCenter,

    TopRight,
    CenterRight,
    BottomRight,
  }
}
