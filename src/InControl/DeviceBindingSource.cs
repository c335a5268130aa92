// Stands in for InControl's DeviceBindingSource (kept in src/ beside BindingSource): binds an action to one control of the controller.
using System.IO;

namespace InControl
{
	public class DeviceBindingSource : BindingSource
	{
		public InputControlType Control { get; protected set; }

		/// <summary>
		/// Leaves Control at None until Load fills it.
		/// </summary>
		internal DeviceBindingSource()
		{
		}

		public DeviceBindingSource(InputControlType _control)
		{
			Control = _control;
		}

		public override float GetValue(InputDevice _inputDevice)
		{
			return _inputDevice == null ? 0f : _inputDevice.GetControl(Control).Value;
		}

		public override bool GetState(InputDevice _inputDevice)
		{
			return _inputDevice != null && _inputDevice.GetControl(Control).IsPressed;
		}

		public override string Name
		{
			get { return Control.ToString(); }
		}

		public override string DeviceName
		{
			get { return "Controller"; }
		}

		public override bool Equals(BindingSource _other)
		{
			var o = _other as DeviceBindingSource;
			return o != null && o.Control == Control;
		}

		public override bool Equals(object _other)
		{
			return Equals(_other as BindingSource);
		}

		public override int GetHashCode()
		{
			return Control.GetHashCode();
		}

		public override BindingSourceType BindingSourceType
		{
			get { return BindingSourceType.DeviceBindingSource; }
		}

		internal override void Save(BinaryWriter _writer)
		{
			_writer.Write((int)Control);
		}

		internal override void Load(BinaryReader _reader)
		{
			Control = (InputControlType)_reader.ReadInt32();
		}
	}
}
