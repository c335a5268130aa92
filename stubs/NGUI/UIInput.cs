// Stands in for the NGUI library: UIInput, a text field that keeps its value and shows it on its label; nothing is typed.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public enum InputType
	{
		Standard,
		AutoCorrect,
		Password
	}

	public enum Validation
	{
		None,
		Integer,
		Float,
		Alphanumeric,
		Username,
		Name
	}

	public enum KeyboardType
	{
		Default,
		ASCIICapable,
		NumbersAndPunctuation,
		URL,
		NumberPad,
		PhonePad,
		NamePhonePad,
		EmailAddress
	}

	public enum OnReturnKey
	{
		Default,
		Submit,
		NewLine
	}

	public static UIInput current;

	public UILabel label;
	public InputType inputType;
	public Validation validation;
	public KeyboardType keyboardType;
	public OnReturnKey onReturnKey;
	public bool hideInput;
	public int characterLimit;
	public GameObject selectOnTab;
	public Color activeTextColor = Color.white;
	public Color caretColor = new Color(1f, 1f, 1f, 0.8f);
	public Color selectionColor = new Color(1f, 0.875f, 0.553f, 0.5f);
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private string mValue = string.Empty;
	private string mDefaultText = string.Empty;

	public string value
	{
		get
		{
			return this.mValue;
		}
		set
		{
			if (value == null)
			{
				value = string.Empty;
			}
			if (this.mValue != value)
			{
				this.mValue = value;
				this.UpdateLabel();
				this.Execute(this.onChange);
			}
		}
	}

	// The text the label shows while the field is empty and not selected.
	public string defaultText
	{
		get
		{
			return this.mDefaultText;
		}
		set
		{
			this.mDefaultText = value;
			this.UpdateLabel();
		}
	}

	// The field has the keyboard focus while it is UICamera's selected object.
	public bool isSelected
	{
		get
		{
			return UICamera.selectedObject == base.gameObject;
		}
		set
		{
			if (value)
			{
				UICamera.selectedObject = base.gameObject;
			}
			else if (this.isSelected)
			{
				UICamera.selectedObject = null;
			}
			this.UpdateLabel();
		}
	}

	public void UpdateLabel()
	{
		if (this.label == null)
		{
			return;
		}
		if (string.IsNullOrEmpty(this.mValue) && !this.isSelected)
		{
			this.label.text = this.mDefaultText;
		}
		else
		{
			this.label.text = this.inputType == InputType.Password ? new string('*', this.mValue.Length) : this.mValue;
		}
	}

	// Runs the onSubmit delegates, as the Return key does.
	public void Submit()
	{
		this.Execute(this.onSubmit);
	}

	private void Execute(List<EventDelegate> _list)
	{
		if (current != null)
		{
			return;
		}
		current = this;
		try
		{
			EventDelegate.Execute(_list);
		}
		finally
		{
			current = null;
		}
	}
}
