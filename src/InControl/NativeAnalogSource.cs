// Stands in for InControl's NativeAnalogSource (kept in src/ beside InputControlSource): an axis of a native device by index; the native library is absent and no native device exists, so it reads nothing.
namespace InControl
{
	public class NativeAnalogSource : InputControlSource
	{
		public readonly int AnalogIndex;

		public NativeAnalogSource(int _analogIndex)
		{
			AnalogIndex = _analogIndex;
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
