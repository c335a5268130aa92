/*
 * Internal two-state toggle for the native bindings: Off is 0 and On is 1.
 */
namespace InControlNativeBindings
{
  internal enum InternalToggle
  {
    Off,
    On
  }
}
