/*
 * When to disable after a tween: after reverse (-1), never (0), or after forward (1).
 */
namespace AnimationOrTween
{
  public enum DisableCondition
  {
    DisableAfterReverse = -1,
    DoNotDisable,
    DisableAfterForward,
  }
}
