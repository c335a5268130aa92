/*
 * The axis to lock: None, Horizontal or Vertical.
 */
namespace InControl
{
  public enum LockAxis
  {
    None,
    Horizontal,
    Vertical
  }
}
