/*
 * Holds one row of an NGuiList: its text, colour, alignment, arbitrary userData and the UILabel
 * attached to it.
 */
using UnityEngine;

public class NGuiListItem
{
	public NGuiListItem(string _text, Color _color, NGUIText.Alignment _alignment)
	{
		this.text = _text;
		this.color = _color;
		this.alignment = _alignment;
	}

	public NGuiListItem(string _text, Color _color)
	{
		this.text = _text;
		this.color = _color;
		this.alignment = NGUIText.Alignment.Left;
	}

	public virtual void OnGameObjectCreated(GameObject _listItemGO)
	{
	}

	public override string ToString()
	{
		return this.text;
	}

	/// <summary>
	/// Turns plain strings into white rows aligned to the left, keeping their order.
	/// </summary>
	public static NGuiListItem[] ToArray(string[] _list)
	{
		NGuiListItem[] array = new NGuiListItem[_list.Length];
		for (int i = 0; i < _list.Length; i++)
		{
			array[i] = new NGuiListItem(_list[i], Color.white);
		}
		return array;
	}

	public string text;

	public Color color;

	public object userData;

	public NGUIText.Alignment alignment;

	public UILabel uiLabel;
}
