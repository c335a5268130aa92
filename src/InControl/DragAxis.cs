/*
 * The axes a drag may follow: Both, Horizontal only or Vertical only.
 */
namespace InControl
{
  public enum DragAxis
  {
    Both,
    Horizontal,
    Vertical,
  }
}
