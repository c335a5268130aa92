// Stands in for InControl's MouseBindingSource (kept in src/ beside BindingSource, whose internal members it overrides): a mouse button bound to an action.
using System.IO;
using UnityEngine;

namespace InControl
{
	public class MouseBindingSource : BindingSource
	{
		public Mouse Control { get; protected set; }

		internal MouseBindingSource()
		{
		}

		public MouseBindingSource(Mouse _mouseControl)
		{
			Control = _mouseControl;
		}

		public override float GetValue(InputDevice _inputDevice)
		{
			return GetState(_inputDevice) ? 1f : 0f;
		}

		// The engine numbers the buttons from 0 (left), one less than Mouse does.
		public override bool GetState(InputDevice _inputDevice)
		{
			return Input.GetMouseButton((int)Control - 1);
		}

		public override string Name
		{
			get { return Control.ToString(); }
		}

		public override string DeviceName
		{
			get { return "Mouse"; }
		}

		public override bool Equals(BindingSource _other)
		{
			MouseBindingSource other = _other as MouseBindingSource;
			return other != null && Control == other.Control;
		}

		public override BindingSourceType BindingSourceType
		{
			get { return BindingSourceType.MouseBindingSource; }
		}

		internal override void Save(BinaryWriter _writer)
		{
			_writer.Write((int)Control);
		}

		internal override void Load(BinaryReader _reader)
		{
			Control = (Mouse)_reader.ReadInt32();
		}
	}
}
