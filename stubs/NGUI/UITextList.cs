// Stands in for the NGUI library: UITextList, which keeps its last paragraphHistory lines and shows them on its label.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
	public UILabel textLabel;
	public int paragraphHistory = 100;

	private List<string> mParagraphs = new List<string>();

	public void Add(string _text)
	{
		this.mParagraphs.Add(_text);
		while (this.mParagraphs.Count > this.paragraphHistory)
		{
			this.mParagraphs.RemoveAt(0);
		}
		this.UpdateVisibleText();
	}

	public void Clear()
	{
		this.mParagraphs.Clear();
		this.UpdateVisibleText();
	}

	private void UpdateVisibleText()
	{
		if (this.textLabel == null)
		{
			this.textLabel = base.GetComponent<UILabel>();
		}
		if (this.textLabel != null)
		{
			this.textLabel.text = string.Join("\n", this.mParagraphs);
		}
	}
}
