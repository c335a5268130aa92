/*
 * A numeric spinner held between a minimum and a maximum, with a default maximum of 999. The count
 * changes through the two buttons, by typing, with the arrow keys or with the mouse wheel. Each
 * change goes through UpdateCount, which clamps the value, rewrites the field, enables or disables
 * the buttons at the limits and runs the onCountInputChange delegates. Set the limits before
 * Initialize: the setters only store their values, and a maximum of 0 makes Initialize disable the
 * whole widget.
 */
using System.Collections.Generic;
using UnityEngine;

public class UICountInput : MonoBehaviour
{
	UIButton m_SubtractButton;
	UIButton m_AddButton;
	UIInput m_CountInputField;
	int m_MinCount;
	int m_CurrentCount;
	int m_MaxCount = 999;
	
	/// <summary>
	/// Run on every UpdateCount call, even when clamping leaves the count unchanged.
	/// </summary>
	public List<EventDelegate> onCountInputChange;

	public void SetMinCount(int _minCount)
	{
		m_MinCount = _minCount;
	}

	public void SetMaxCount(int _maxCount)
	{
		m_MaxCount = _maxCount;
	}

	public int GetCount()
	{
		return m_CurrentCount;
	}

	public int GetWidth()
	{
		Vector3 addPos = m_AddButton.transform.position;
		// Horizontal distance between the two buttons, plus a fixed 18.
		return (int)(addPos.x - m_SubtractButton.transform.position.x) + 8 + 10;
	}

	protected void Awake()
	{
		// prefab structure for reference:
		// 
		// UICountInput_Root
		//    (button)UICountInput_Subtract
		//    (button)UICountInput_Add
		//    UICountInput_Label

		// get components
		m_SubtractButton  = transform.Find("UICountInput_Subtract").GetComponent<UIButton>();
		m_AddButton = transform.Find("UICountInput_Add").GetComponent<UIButton>();
		m_CountInputField = transform.Find("UICountInput_Label").GetComponent<UIInput>();

		m_SubtractButton.onClick.Add(new EventDelegate(OnSubtractClicked));
		m_AddButton.onClick.Add(new EventDelegate(OnAddClicked));
		// Both typing and submitting parse the field again.
		m_CountInputField.onChange.Add(new EventDelegate(OnInputFieldChange));
		m_CountInputField.onSubmit.Add(new EventDelegate(OnInputFieldChange));
		m_CountInputField.onReturnKey = UIInput.OnReturnKey.Submit;
	}

	public void Initialize(int _initialCount)
	{
		if (m_MaxCount == 0)
		{
			// disable UI elements on initializiation when max item stack size is 0
			m_SubtractButton.isEnabled =  false;
			m_AddButton.isEnabled = false;
			m_CountInputField.label.color = new Color(0.5f, 0.5f, 0.5f);
			m_CountInputField.GetComponent<BoxCollider>().enabled = false;
			m_CountInputField.enabled = false;
		}
		else
		{
			UpdateCount(_initialCount);
		}
	}

	void UpdateCount(int _newCount)
	{
		// With limits 1 and 10, a new count of 15 becomes 10 and the add button is disabled.
		m_CurrentCount = Mathf.Clamp(_newCount, m_MinCount, m_MaxCount);
		m_CountInputField.label.text = m_CurrentCount.ToString();
		m_CountInputField.value = m_CountInputField.label.text;
		
		if (m_CurrentCount == m_MinCount)
			m_SubtractButton.isEnabled =  false;
		else
			m_SubtractButton.isEnabled = true;
		
		if (m_CurrentCount == m_MaxCount)
			m_AddButton.isEnabled = false;
		else
			m_AddButton.isEnabled = true;
		
		//execute bound delegates (code or name based)
		if (onCountInputChange != null)
		{
			if (onCountInputChange.Count > 0)
			{
				EventDelegate.Execute(onCountInputChange);
			}
		}
	}

	void OnSubtractClicked()
	{
		UpdateCount(m_CurrentCount - 1);
	}

	void OnAddClicked()
	{
		UpdateCount(m_CurrentCount + 1);
	}

	void OnInputFieldChange()
	{
		int curCount = 0;
		// Text that is not an integer is ignored and the count stays as it was. A number out of
		// range is clamped.
		if (int.TryParse(m_CountInputField.label.text, out curCount))
		{
			UpdateCount(curCount);
		}
	}

	protected void OnGUI()
	{
		// A widget with a maximum of 0 ignores keys and the wheel.
		if (m_MaxCount == 0 || Event.current == null)
			return;

		// increase / decrease with keyboard
		bool increasePressed = false;
		bool decreasePressed = false;
		if (Event.current.type == EventType.KeyDown)
		{
			if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.RightArrow))
			{
				increasePressed = true;
			}
			else if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.LeftArrow))
			{
				decreasePressed = true;
			}
		}

		// increase / decrease with mouse wheel
		else if (Event.current.type == EventType.ScrollWheel)
		{
			// A negative delta.y raises the count by one and a positive one lowers it.
			if (Event.current.delta.y < 0.0f)
			{
				increasePressed = true;
			}
			else if (Event.current.delta.y > 0.0f)
			{
				decreasePressed = true;
			}
		}

		if (increasePressed)
		{
			UpdateCount(m_CurrentCount + 1);
		}
		else if (decreasePressed)
		{
			UpdateCount(m_CurrentCount - 1);
		}
	}
}
