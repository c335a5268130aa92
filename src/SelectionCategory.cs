using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A named group of selection boxes (spawn points, spawners, ...) under one object, shown or
/// hidden together, with the callback of their owner.
/// </summary>
public class SelectionCategory
{
	public readonly string name;

	public ISelectionBoxCallback callback;

	public readonly Transform root;

	public readonly Dictionary<string, Transform> boxes = new Dictionary<string, Transform>();

	public SelectionCategory(string _name, Transform _parent)
	{
		name = _name;
		root = new GameObject(_name).transform;
		root.parent = _parent;
	}
}
