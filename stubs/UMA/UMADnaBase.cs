// Stands in for UMA's UMADnaBase: named DNA values between 0 and 1 that shape an avatar.
namespace UMA
{
	public abstract class UMADnaBase
	{
		public abstract string[] Names { get; }

		public abstract float[] Values { get; set; }

		public abstract float GetValue(int _index);

		public abstract void SetValue(int _index, float _value);
	}
}
