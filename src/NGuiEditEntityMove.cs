/*
 * Lets the player fly an entity with the keyboard while a checkbox is ticked. Ticking takes the
 * entity from the edit-entity window and turns on its fly mode. Unticking or disabling turns fly
 * mode off and drops the reference. Update pushes motion only while an entity is held.
 */
using System;
using UnityEngine;

public class NGuiEditEntityMove : MonoBehaviour
{
	private GameManager gameManager;

	private Entity entity;

	private UICheckbox myCheckbox;

	protected void Awake()
	{
		this.gameManager = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
		this.myCheckbox = base.GetComponent<UICheckbox>();
	}

	/// <summary>
	/// Clearing the checkbox here means the next enable always starts unticked.
	/// </summary>
	protected void OnDisable()
	{
		this.myCheckbox.isChecked = false;
		if (this.entity != null)
		{
			this.entity.IsFlyMode.Value = false;
			this.entity = null;
		}
	}

	protected void OnClick()
	{
		if (this.myCheckbox.isChecked)
		{
			this.entity = this.gameManager.windowManager.GetWindow<GUIWindowEditEntity>(EnumNGUIWindow.EditEntity.ToString()).GetEntity();
			this.entity.IsFlyMode.Value = true;
		}
		else
		{
			this.entity.IsFlyMode.Value = false;
			this.entity = null;
		}
	}

	protected void Update()
	{
		if (this.entity != null)
		{
			// Each held key adds 0.025 to motion per frame, or 0.25 with Left Shift. Opposite keys
			// cancel each other out, and Space and C change only the vertical part.
			float step = 0.025f;
			if (Input.GetKey(KeyCode.LeftShift))
			{
				step = 0.25f;
			}
			if (Input.GetKey(KeyCode.W))
			{
				this.entity.motion += this.entity.transform.forward * step;
			}
			if (Input.GetKey(KeyCode.S))
			{
				this.entity.motion -= this.entity.transform.forward * step;
			}
			if (Input.GetKey(KeyCode.A))
			{
				this.entity.motion -= this.entity.transform.right * step;
			}
			if (Input.GetKey(KeyCode.D))
			{
				this.entity.motion += this.entity.transform.right * step;
			}
			if (Input.GetKey(KeyCode.Space))
			{
				this.entity.motion.y = this.entity.motion.y + step;
			}
			if (Input.GetKey(KeyCode.C))
			{
				this.entity.motion.y = this.entity.motion.y - step;
			}
		}
	}
}
