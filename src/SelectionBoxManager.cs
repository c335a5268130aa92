using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The editor's boxes around world objects, by category and name: each box is an object placed at
/// its block position and scaled to its size. One box at a time is selected (active), and its
/// category's callback is told when that changes.
/// </summary>
public class SelectionBoxManager : MonoBehaviour
{
	public static SelectionBoxManager Instance;

	private readonly Dictionary<string, SelectionCategory> categories = new Dictionary<string, SelectionCategory>();

	private SelectionCategory selectedCategory;

	private string selectedName;

	protected void Awake()
	{
		Instance = this;
	}

	public Dictionary<string, SelectionCategory> GetCategories()
	{
		return categories;
	}

	private SelectionCategory category(string _name)
	{
		SelectionCategory cat;
		if (!categories.TryGetValue(_name, out cat))
		{
			cat = new SelectionCategory(_name, transform);
			categories.Add(_name, cat);
		}
		return cat;
	}

	public void SetCategoryCallback(string _category, ISelectionBoxCallback _callback)
	{
		category(_category).callback = _callback;
	}

	public bool IsVisible(string _category)
	{
		return category(_category).root.gameObject.activeSelf;
	}

	public void SetVisible(string _category, bool _bVisible)
	{
		category(_category).root.gameObject.SetActive(_bVisible);
	}

	// A box of _size blocks from _pos; one with _bFacing shows which way it faces.
	public Transform AddSelectionBox(string _category, string _name, Vector3 _pos, Vector3i _size, bool _bFacing)
	{
		SelectionCategory cat = category(_category);
		Remove(_category, _name);
		Transform box = new GameObject(_name).transform;
		box.parent = cat.root;
		if (_bFacing)
		{
			new GameObject("Arrow").transform.parent = box;
		}
		cat.boxes.Add(_name, box);
		SetPositionAndScale(_category, _name, _pos, _size);
		return box;
	}

	public void SetPositionAndScale(string _category, string _name, Vector3 _pos, Vector3i _size)
	{
		Transform box;
		if (category(_category).boxes.TryGetValue(_name, out box))
		{
			box.position = _pos;
			box.localScale = _size.ToVector3();
		}
	}

	// Turns the box to face _heading degrees around the up axis.
	public void SetFacingDirection(string _category, string _name, float _heading)
	{
		Transform box;
		if (category(_category).boxes.TryGetValue(_name, out box))
		{
			box.rotation = Quaternion.Euler(0f, _heading, 0f);
		}
	}

	public void Rename(string _category, string _name, string _newName)
	{
		SelectionCategory cat = category(_category);
		Transform box;
		if (_name == _newName || !cat.boxes.TryGetValue(_name, out box))
		{
			return;
		}
		cat.boxes.Remove(_name);
		cat.boxes[_newName] = box;
		box.name = _newName;
		if (selectedCategory == cat && selectedName == _name)
		{
			selectedName = _newName;
		}
	}

	public void Remove(string _category, string _name)
	{
		SelectionCategory cat = category(_category);
		Transform box;
		if (!cat.boxes.TryGetValue(_name, out box))
		{
			return;
		}
		if (selectedCategory == cat && selectedName == _name)
		{
			SetActive(_category, _name, false);
		}
		cat.boxes.Remove(_name);
		Destroy(box.gameObject);
	}

	public void ClearCategory(string _category)
	{
		foreach (string name in new List<string>(category(_category).boxes.Keys))
		{
			Remove(_category, name);
		}
	}

	// Selects the box (the one selected before is let go) or lets it go.
	public void SetActive(string _category, string _name, bool _bActive)
	{
		SelectionCategory cat = category(_category);
		if (!cat.boxes.ContainsKey(_name))
		{
			return;
		}
		bool isSelected = selectedCategory == cat && selectedName == _name;
		if (_bActive == isSelected)
		{
			return;
		}
		if (_bActive && selectedCategory != null)
		{
			SetActive(selectedCategory.name, selectedName, false);
		}
		selectedCategory = _bActive ? cat : null;
		selectedName = _bActive ? _name : null;
		if (cat.callback != null)
		{
			cat.callback.OnSelectionBoxActivated(_category, _name, _bActive);
		}
	}

	public bool GetSelected(out string _category, out string _name)
	{
		_category = selectedCategory != null ? selectedCategory.name : null;
		_name = selectedName;
		return selectedCategory != null;
	}
}
