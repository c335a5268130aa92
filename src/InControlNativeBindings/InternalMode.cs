/*
 * Internal three-value mode for the native bindings, with values 0 to 2.
 */
namespace InControlNativeBindings
{
  internal enum InternalMode
  {
    ModeA,
    ModeB,
    ModeC
  }
}
