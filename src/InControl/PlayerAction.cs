// Stands in for InControl's PlayerAction (kept in src/ beside KeyBindingSource and the binding listeners it uses): an action with its bindings, updated by its set from them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace InControl
{
	public class PlayerAction
	{
		public readonly string Name;
		public readonly ReadOnlyCollection<BindingSource> Bindings;
		readonly List<BindingSource> bindings = new List<BindingSource>();
		readonly List<BindingSource> defaultBindings = new List<BindingSource>();
		readonly BindingSourceListener[] listeners = new BindingSourceListener[] { new KeyBindingSourceListener(), new DeviceBindingSourceListener() };
		bool listening;
		float value;
		bool thisState;
		bool lastState;

		public PlayerAction(string _name, PlayerActionSet _owner)
		{
			Name = _name;
			Owner = _owner;
			Bindings = new ReadOnlyCollection<BindingSource>(bindings);
			_owner.AddPlayerAction(this);
		}

		public PlayerActionSet Owner { get; private set; }

		/// <summary>
		/// The strongest value among the bindings at the last update; 0 while the set is disabled
		/// or the action is listening.
		/// </summary>
		public float Value
		{
			get { return value; }
		}

		public bool IsPressed
		{
			get { return thisState; }
		}

		public bool WasPressed
		{
			get { return thisState && !lastState; }
		}

		public bool WasReleased
		{
			get { return !thisState && lastState; }
		}

		public bool IsListeningForBinding
		{
			get { return listening; }
		}

		public void AddDefaultBinding(params Key[] _keys)
		{
			AddDefaultBinding(new KeyBindingSource(_keys));
		}

		public void AddDefaultBinding(InputControlType _control)
		{
			AddDefaultBinding(new DeviceBindingSource(_control));
		}

		public void AddDefaultBinding(Mouse _control)
		{
			AddDefaultBinding(new MouseBindingSource(_control));
		}

		/// <summary>
		/// Keeps the binding as a default and binds it unless an equal one is bound already.
		/// </summary>
		void AddDefaultBinding(BindingSource _binding)
		{
			if (!defaultBindings.Contains(_binding))
			{
				defaultBindings.Add(_binding);
			}
			if (!bindings.Contains(_binding))
			{
				AddBinding(_binding);
			}
		}

		public void AddBinding(BindingSource _binding)
		{
			_binding.BoundTo = this;
			bindings.Add(_binding);
		}

		internal void RemoveBinding(BindingSource _binding)
		{
			int index = bindings.IndexOf(_binding);
			if (index >= 0)
			{
				bindings[index].BoundTo = null;
				bindings.RemoveAt(index);
			}
		}

		internal void RemoveBindingsOfType(BindingSourceType _type)
		{
			for (int i = bindings.Count - 1; i >= 0; i--)
			{
				if (bindings[i].BindingSourceType == _type)
				{
					bindings[i].BoundTo = null;
					bindings.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Whether an equal binding (same keys, or same control) is on this action.
		/// </summary>
		public bool IsBindingExisting(BindingSource _binding)
		{
			return bindings.Contains(_binding);
		}

		/// <summary>
		/// From the next update the keyboard and the device are watched, under the set's
		/// ListenOptions, for one press and release, which becomes a new binding; the set's other
		/// actions stop listening.
		/// </summary>
		public void ListenForBinding()
		{
			foreach (var action in Owner.Actions)
			{
				if (action != this)
				{
					action.StopListeningForBinding();
				}
			}
			foreach (var listener in listeners)
			{
				listener.Reset();
			}
			listening = true;
		}

		public void StopListeningForBinding()
		{
			listening = false;
		}

		internal void Update(InputDevice _device)
		{
			lastState = thisState;
			value = 0f;
			if (listening)
			{
				thisState = false;
				Listen(_device);
				return;
			}
			BindingSource active = null;
			if (Owner.Enabled)
			{
				foreach (var binding in bindings)
				{
					float v = binding.GetValue(_device);
					if (Math.Abs(v) > Math.Abs(value))
					{
						value = v;
						active = binding;
					}
				}
			}
			thisState = value.AbsoluteIsOverThreshold(0.5f);
			if (thisState && active != null)
			{
				Owner.LastInputType = active.BindingSourceType;
			}
		}

		void Listen(InputDevice _device)
		{
			BindingListenOptions options = Owner.ListenOptions ?? new BindingListenOptions();
			foreach (var listener in listeners)
			{
				BindingSource found = listener.Listen(options, _device);
				if (found != null)
				{
					Take(found, options);
					return;
				}
			}
		}

		/// <summary>
		/// Takes a binding found while listening, unless the options refuse it, and stops listening.
		/// </summary>
		void Take(BindingSource _binding, BindingListenOptions _options)
		{
			if (_options.OnBindingFound != null && !_options.OnBindingFound(this, _binding))
			{
				return;
			}
			if (IsBindingExisting(_binding))
			{
				Reject(_binding, _options, BindingSourceRejectionType.DuplicateBindingOnAction);
				return;
			}
			if (_options.UnsetDuplicateBindingsOnSet)
			{
				Owner.RemoveBinding(_binding);
			}
			if (!_options.AllowDuplicateBindingsPerSet && Owner.HasBinding(_binding))
			{
				Reject(_binding, _options, BindingSourceRejectionType.DuplicateBindingOnActionSet);
				return;
			}
			if (_options.MaxAllowedBindingsPerType > 0)
			{
				var sameType = bindings.FindAll(b => b.BindingSourceType == _binding.BindingSourceType);
				for (int i = 0; i <= sameType.Count - _options.MaxAllowedBindingsPerType; i++)
				{
					RemoveBinding(sameType[i]);
				}
			}
			while (_options.MaxAllowedBindings > 0 && bindings.Count >= _options.MaxAllowedBindings)
			{
				RemoveBinding(bindings[0]);
			}
			AddBinding(_binding);
			listening = false;
			_options.OnBindingAdded?.Invoke(this, _binding);
		}

		void Reject(BindingSource _binding, BindingListenOptions _options, BindingSourceRejectionType _reason)
		{
			listening = false;
			_options.OnBindingRejected?.Invoke(this, _binding, _reason);
		}

		internal void Save(BinaryWriter _writer)
		{
			_writer.Write(bindings.Count);
			foreach (var binding in bindings)
			{
				_writer.Write((int)binding.BindingSourceType);
				binding.Save(_writer);
			}
		}

		/// <summary>
		/// Replaces the bindings with those Save wrote.
		/// </summary>
		internal void Load(BinaryReader _reader)
		{
			foreach (var binding in bindings)
			{
				binding.BoundTo = null;
			}
			bindings.Clear();
			foreach (var binding in ReadBindings(_reader))
			{
				AddBinding(binding);
			}
		}

		internal static List<BindingSource> ReadBindings(BinaryReader _reader)
		{
			var read = new List<BindingSource>();
			int count = _reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				var type = (BindingSourceType)_reader.ReadInt32();
				BindingSource binding;
				switch (type)
				{
					case BindingSourceType.KeyBindingSource:
						binding = new KeyBindingSource();
						break;
					case BindingSourceType.DeviceBindingSource:
						binding = new DeviceBindingSource();
						break;
					case BindingSourceType.MouseBindingSource:
						binding = new MouseBindingSource();
						break;
					default:
						throw new InvalidDataException("Unknown binding type " + type);
				}
				binding.Load(_reader);
				read.Add(binding);
			}
			return read;
		}
	}
}
