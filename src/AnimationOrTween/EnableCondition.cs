/*
 * Whether to do nothing, or to enable and then play.
 */
namespace AnimationOrTween
{
  public enum EnableCondition
  {
    DoNothing,
    EnableThenPlay,
  }
}
