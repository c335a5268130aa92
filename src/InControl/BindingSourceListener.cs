/*
 * Listen returns a BindingSource from a device under the options given; Reset restarts listening.
 */
namespace InControl
{
  public interface BindingSourceListener
  {
    void Reset();

    BindingSource Listen(BindingListenOptions listenOptions, InputDevice device);
  }
}
