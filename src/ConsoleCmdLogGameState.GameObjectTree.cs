using UnityEngine;

public partial class ConsoleCmdLogGameState
{
	// Puts the game object under _parent, in one node with its same-named siblings (counted in
	// NumInstances), and its children under that node; returns how many game objects it added.
	private int FillGameObjectTreeList(DisplayTreeNode _parent, GameObject _gameObject)
	{
		DisplayTreeNode node = _parent.ChildList.Find(_n => _n.DisplayText == _gameObject.name);
		if (node == null)
		{
			node = new DisplayTreeNode(_gameObject.name, _isLeaf: true);
			_parent.ChildList.Add(node);
		}
		node.NumInstances++;
		int count = 1;
		foreach (Transform child in _gameObject.transform)
		{
			count += FillGameObjectTreeList(node, child.gameObject);
		}
		return count;
	}
}
