/*
 * Shape of a touch sprite: Oval or Rectangle.
 */
namespace InControl
{
  public enum TouchSpriteShape
  {
    Oval,
    Rectangle,
  }
}
