// Stands in for InControl's BindingSource (kept in src/ beside the library's own parts: it needs BindingSourceType, and KeyBindingSource overrides its internal members): what an action is bound to.
using System;
using System.IO;

namespace InControl
{
	public abstract class BindingSource : InputControlSource, IEquatable<BindingSource>
	{
		/// <summary>
		/// The action this binding belongs to; null until it is added to one.
		/// </summary>
		public PlayerAction BoundTo { get; internal set; }

		public abstract float GetValue(InputDevice _inputDevice);

		public abstract bool GetState(InputDevice _inputDevice);

		public abstract string Name { get; }

		public abstract string DeviceName { get; }

		public abstract bool Equals(BindingSource _other);

		public abstract BindingSourceType BindingSourceType { get; }

		internal abstract void Save(BinaryWriter _writer);

		internal abstract void Load(BinaryReader _reader);
	}
}
