// Stands in for InControl's NativeButtonSource (kept in src/ beside InputControlSource): a button of a native device by index; the native library is absent and no native device exists, so it reads nothing.
namespace InControl
{
	public class NativeButtonSource : InputControlSource
	{
		public readonly int ButtonIndex;

		public NativeButtonSource(int _buttonIndex)
		{
			ButtonIndex = _buttonIndex;
		}

		public float GetValue(InputDevice _inputDevice)
		{
			return 0f;
		}

		public bool GetState(InputDevice _inputDevice)
		{
			return false;
		}
	}
}
