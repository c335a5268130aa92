// Stands in for InControl's PlayerActionSet (kept in src/ beside BindingSourceType and PlayerAction): a set of actions updated on every InputManager.Update from the set's device.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace InControl
{
	public abstract class PlayerActionSet
	{
		public readonly ReadOnlyCollection<PlayerAction> Actions;
		readonly List<PlayerAction> actions = new List<PlayerAction>();

		protected PlayerActionSet()
		{
			Enabled = true;
			Actions = new ReadOnlyCollection<PlayerAction>(actions);
			InputManager.OnUpdate += Update;
		}

		/// <summary>
		/// While false every action of the set reads 0 and is not pressed.
		/// </summary>
		public bool Enabled { get; set; }

		/// <summary>
		/// The device the actions read; null reads InputManager.ActiveDevice.
		/// </summary>
		public InputDevice Device { get; set; }

		public BindingListenOptions ListenOptions { get; set; }

		/// <summary>
		/// The kind of binding that last pressed one of the actions.
		/// </summary>
		public BindingSourceType LastInputType { get; internal set; }

		protected PlayerAction CreatePlayerAction(string _name)
		{
			return new PlayerAction(_name, this);
		}

		internal void AddPlayerAction(PlayerAction _action)
		{
			actions.Add(_action);
		}

		void Update(ulong _tick, float _deltaTime)
		{
			InputDevice device = Device ?? InputManager.ActiveDevice;
			foreach (var action in actions)
			{
				action.Update(device);
			}
		}

		/// <summary>
		/// Removes every binding of that kind from every action of the set.
		/// </summary>
		public void UnBindSources(BindingSourceType _type)
		{
			foreach (var action in actions)
			{
				action.RemoveBindingsOfType(_type);
			}
		}

		internal bool HasBinding(BindingSource _binding)
		{
			foreach (var action in actions)
			{
				if (action.IsBindingExisting(_binding))
				{
					return true;
				}
			}
			return false;
		}

		internal void RemoveBinding(BindingSource _binding)
		{
			foreach (var action in actions)
			{
				action.RemoveBinding(_binding);
			}
		}

		/// <summary>
		/// Every action's bindings as Base64 text, for Load.
		/// </summary>
		public string Save()
		{
			using (var stream = new MemoryStream())
			{
				using (var writer = new BinaryWriter(stream))
				{
					writer.Write(actions.Count);
					foreach (var action in actions)
					{
						writer.Write(action.Name);
						action.Save(writer);
					}
				}
				return Convert.ToBase64String(stream.ToArray());
			}
		}

		/// <summary>
		/// Gives the actions the bindings Save wrote; an action the text names but the set lacks
		/// is skipped, and empty text changes nothing.
		/// </summary>
		public void Load(string _data)
		{
			if (string.IsNullOrEmpty(_data))
			{
				return;
			}
			using (var reader = new BinaryReader(new MemoryStream(Convert.FromBase64String(_data))))
			{
				int count = reader.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					string name = reader.ReadString();
					PlayerAction action = actions.Find(a => a.Name == name);
					if (action != null)
					{
						action.Load(reader);
					}
					else
					{
						PlayerAction.ReadBindings(reader);
					}
				}
			}
		}
	}
}
