using UnityEngine;

/// <summary>
/// The tooltip line that lists and buttons show while the pointer is over them: a label that
/// ShowText fills, and hides when given null.
/// </summary>
public class NGuiTooltip : MonoBehaviour
{
	private static NGuiTooltip instance;

	private UILabel label;

	protected void Awake()
	{
		instance = this;
		label = GetComponent<UILabel>();
		label.enabled = false;
	}

	protected void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public static void ShowText(string _text)
	{
		if (instance == null)
		{
			return;
		}
		instance.label.text = _text ?? string.Empty;
		instance.label.enabled = _text != null;
	}
}
