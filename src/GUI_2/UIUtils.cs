/*
 * Builds a bracketed label for an input action's binding that matches the player's latest input
 * source. A null action, or no matching bound binding, gives "[]".
 */
using UnityEngine;
using GUI_2;
using System.Collections.Generic;

namespace GUI_2
{
	public static class UIUtils
	{
		public static string GetKeybindString(InControl.PlayerAction _action)
		{
			var bindingName = new System.Text.StringBuilder("");
			if (_action != null)
			{
				// True when the last input came from a device binding; only bindings of that same
				// source kind are accepted.
				bool devicePreferred = (_action.Owner.LastInputType == InControl.BindingSourceType.DeviceBindingSource);
				var bindings = _action.Bindings;
				foreach (var item in bindings)
				{
					if (item.BoundTo != null)
					{
						if (devicePreferred == (item.BindingSourceType == InControl.BindingSourceType.DeviceBindingSource))
						{
							bindingName.Remove(0, bindingName.Length);
							bindingName.Append(item.Name.Trim());
							break;
						}
					}
				}
			}
			return addBrackets(bindingName.ToString());
		}

		static string addBrackets(string name)
		{
			return string.Format("[{0}]", name);
		}
	}
}
