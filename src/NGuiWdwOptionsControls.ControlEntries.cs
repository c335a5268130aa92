using System.Collections.Generic;
using InControl;
using UnityEngine;

public partial class NGuiWdwOptionsControls
{
	// One row per action that has a control entry: its name and, on a button beside it, its
	// bindings of the tab's kind (keys on the keyboard tab, the device on the other). The rows
	// are copies of the (hidden) row template, beside it under the same parent.
	private void CreateControlEntries()
	{
		GameObject template = keyboardTab ? entryBindingPrefab : entryBindingKebapPrefab;
		parentArea = entryBindingPrefab.transform.parent;
		foreach (Transform child in parentArea)
		{
			if (child.gameObject != entryBindingPrefab && child.gameObject != entryBindingKebapPrefab)
			{
				child.parent = null;
				Destroy(child.gameObject);
			}
		}
		actionsToGameObjects = new Dictionary<GameObject, PlayerAction>();
		BindingSourceType shown = keyboardTab ? BindingSourceType.KeyBindingSource : BindingSourceType.DeviceBindingSource;
		foreach (PlayerActionSet actionSet in PlayerInputManager.Instance.ActionSets)
		{
			foreach (PlayerAction action in actionSet.Actions)
			{
				ControlEntry? entry = getControlEntry(action.Name);
				if (entry == null || (keyboardTab && !entry.Value.IsMoveControl))
				{
					continue;
				}
				GameObject row = Object.Instantiate(template);
				row.transform.parent = parentArea;
				row.transform.localPosition = Vector3.zero;
				row.transform.localScale = Vector3.one;
				row.SetActive(true);
				row.transform.FindChild("LabelBindingName").GetComponent<UILabel>().text = entry.Value.Name;
				List<string> bindings = new List<string>();
				foreach (BindingSource binding in action.Bindings)
				{
					if (binding.BindingSourceType == shown)
					{
						bindings.Add(binding.Name);
					}
				}
				Transform button = row.transform.FindChild("ButtonBinding");
				button.GetComponentInChildren<UILabel>().text = string.Join(", ", bindings.ToArray());
				button.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
				actionsToGameObjects[row] = action;
			}
		}
		parentArea.GetComponent<UIGrid>().Reposition();
	}

	// What Cancel goes back to: the bindings as they are now.
	private void storeCurrentBindings()
	{
		storedBindings.Clear();
		foreach (PlayerActionSet actionSet in PlayerInputManager.Instance.ActionSets)
		{
			storedBindings.Add(actionSet.Save());
		}
	}

	// The clicked binding button waits for the next key or button of the action being bound: keys
	// and mouse buttons on the keyboard tab, controller buttons on the other (an action set listens
	// to none until asked, PlayerActionsBase).
	private void getNewBinding(Transform _button)
	{
		_button.GetComponentInChildren<UILabel>().text = "...";
		BindingListenOptions options = currentlyBindedAction.Owner.ListenOptions;
		options.IncludeKeys = keyboardTab;
		options.IncludeMouseButtons = keyboardTab;
		options.IncludeControllers = !keyboardTab;
		currentlyBindedAction.ListenForBinding();
	}
}
