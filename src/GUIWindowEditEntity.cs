/*
 * Binds the NGUI edit-entity window to one entity so that its yaw and health can be changed live
 * or the entity removed. The constructor finds the window's sliders, labels and buttons and hooks
 * their callbacks. SetEntity must be called before the window opens, because OnOpen and every
 * callback read the entity field. Slider values are fractions from 0 to 1, mapped to degrees for
 * yaw and to a share of max health for health, and each change is written straight to the entity.
 */
using UnityEngine;

public class GUIWindowEditEntity : GUIWindowNGUI, INGuiButtonOnClick
{
	private Entity entity;

	private UISlider sliderYaw;

	private UISlider sliderHealth;

	private UILabel labelYaw;

	private UILabel labelHealth;

	private Transform buttonDelete;

	private Transform buttonClose;

	public GUIWindowEditEntity() : base(EnumNGUIWindow.EditEntity)
	{
		this.sliderYaw = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.EditEntity).Find(EncodedStrings.Get(274906)).GetComponent<UISlider>();
		EventDelegate.Add(this.sliderYaw.onChange, new EventDelegate.Callback(this.OnSliderYawValueChanged));
		this.labelYaw = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.EditEntity).Find(EncodedStrings.Get(274919)).GetComponent<UILabel>();
		this.sliderHealth = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.EditEntity).Find(EncodedStrings.Get(274944)).GetComponent<UISlider>();
		EventDelegate.Add(this.sliderHealth.onChange, new EventDelegate.Callback(this.OnSliderHealthValueChanged));
		this.labelHealth = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.EditEntity).Find(EncodedStrings.Get(274963)).GetComponent<UILabel>();
		this.buttonDelete = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.EditEntity).Find(EncodedStrings.Get(274992));
		// This window is the click target for both buttons; NGuiButtonOnClick tells them apart by
		// transform.
		this.buttonDelete.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		this.buttonClose = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.EditEntity).Find(EncodedStrings.Get(275023));
		this.buttonClose.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
	}

	public void SetEntity(Entity _e)
	{
		this.entity = _e;
		// Maps yaw in degrees to the slider range, e.g. 90 becomes 0.25.
		this.sliderYaw.value = this.entity.rotation.y / 360f;
		if (this.entity is EntityAlive)
		{
			EntityAlive entityAlive = (EntityAlive)_e;
			// There is one step per health point, including zero: a max of 100 gives 101 steps, 0
			// to 100.
			this.sliderHealth.numberOfSteps = entityAlive.GetMaxHealth() + 1;
			this.sliderHealth.value = (float)entityAlive.Health / (float)entityAlive.GetMaxHealth();
		}
		else
		{
			// Entities that are not EntityAlive show an empty health slider, and
			// OnSliderHealthValueChanged ignores their health changes.
			this.sliderHealth.value = 0f;
			this.sliderHealth.numberOfSteps = 0;
		}
		this.updateYawLabel();
		this.updateHealthLabel();
	}

	public Entity GetEntity()
	{
		return this.entity;
	}

	private void updateYawLabel()
	{
		this.labelYaw.text = string.Format(EncodedStrings.Get(274866), this.entity.rotation.y);
	}

	private void updateHealthLabel()
	{
		int health = 0;
		if (this.entity is EntityAlive)
		{
			health = ((EntityAlive)this.entity).Health;
		}
		this.labelHealth.text = string.Format(EncodedStrings.Get(199918), health);
	}

	public override void OnOpen()
	{
		base.OnOpen();
		UILabel nameLabel = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.EditEntity).Find(EncodedStrings.Get(274879)).GetComponent<UILabel>();
		nameLabel.text = this.entity.name;
	}

	public void OnSliderYawValueChanged()
	{
		// UIProgressBar.current is the slider that raised this change event.
		float value = UIProgressBar.current.value;
		// Only the y rotation follows the slider: a value of 0.5 gives 180 degrees, and x and z
		// are kept.
		this.entity.SetRotation(new Vector3(this.entity.rotation.x, 360f * value, this.entity.rotation.z));
		this.updateYawLabel();
	}

	public void OnSliderHealthValueChanged()
	{
		float value = UIProgressBar.current.value;
		if (this.entity is EntityAlive)
		{
			((EntityAlive)this.entity).Health = (int)Utils.FastMax(value * ((float)((EntityAlive)this.entity).GetMaxHealth()), 1f);
			this.updateHealthLabel();
		}
	}

	public void NGuiButtonOnClick(Transform _t)
	{
		if (_t == this.buttonClose)
		{
			this.windowManager.Close(this);
			return;
		}
		if (_t == this.buttonDelete)
		{
			// The entity is marked to unload, and living entities also get a death time of
			// int.MaxValue before the window closes.
			this.entity.MarkToUnload();
			if (this.entity is EntityAlive)
			{
				((EntityAlive)this.entity).SetDeathTime(int.MaxValue);
			}
			this.windowManager.Close(this);
		}
	}
}
