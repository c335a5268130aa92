/*
 * Maps a draggable "thumb" child's x position between 100 and 300 to a value between 0 and 1. On
 * the first Update after Init or Reset, the thumb is placed from Value. After that, the value is
 * read back from the thumb each frame, and OnValueChanged is raised when the value changes. The
 * "name" and "value" bindings expose the label and the value with two decimals.
 */
using System;
using UnityEngine;

public class XUiC_Slider : XUiController
{
	private XUiController thumb;

	protected string name;

	protected float val;

	protected bool initialized;

	public string Tag;

	private XUiEvent_SliderValueChanged onValueChanged;

	public event XUiEvent_SliderValueChanged OnValueChanged
	{
		add
		{
			// Handlers are combined into one delegate field, which Update invokes.
			onValueChanged = (XUiEvent_SliderValueChanged)Delegate.Combine(onValueChanged, value);
		}
		remove
		{
			onValueChanged = (XUiEvent_SliderValueChanged)Delegate.Remove(onValueChanged, value);
		}
	}

	public string Label
	{
		get
		{
			return name;
		}
		set
		{
			name = value;
			IsDirty = true;
			RefreshBindings(false);
		}
	}

	public float Value
	{
		get
		{
			return val;
		}
		set
		{
			val = value;
			IsDirty = true;
			RefreshBindings(false);
		}
	}

	public override void Init()
	{
		base.Init();
		thumb = GetChildById("thumb");
		if (thumb == null)
		{
			Log.Error("XUiC_Slider: Missing thumb controller.");
		}
	}

	public override void Update(float _dt)
	{
		base.Update(_dt);
		if (thumb == null || thumb.ViewComponent == null)
		{
			return;
		}
		// Places the thumb at val * 200 + 100: 0 gives 100, 0.5 gives 200, and 1 gives 300. Both
		// the view Position and the transform are set so they agree.
		if (!initialized)
		{
			thumb.ViewComponent.Position = new Vector2i((int)(val * 200f + 100f), thumb.ViewComponent.Position.y);
			thumb.ViewComponent.UiTransform.localPosition = new Vector3((int)(val * 200f + 100f), thumb.ViewComponent.Position.y, 0f);
			initialized = true;
			return;
		}
		// Changes are compared in whole percents. A thumb at 250 reads as 0.75, or 75 percent, and
		// a change under 1 percent raises no event.
		float thumbValue = (thumb.ViewComponent.UiTransform.localPosition.x - 100f) / 200f;
		int thumbPercent = (int)(thumbValue * 100f);
		int valuePercent = (int)(Value * 100f);
		if (thumbPercent != valuePercent)
		{
			Value = thumbValue;
			if (onValueChanged != null)
			{
				onValueChanged(this);
			}
		}
	}

	public void Reset()
	{
		// Setting Value alone does not move the thumb. Reset makes the next Update place the thumb
		// from Value again.
		initialized = false;
	}

	public override bool GetBindingValue(ref string value, BindingItem binding)
	{
		string fieldName = binding.FieldName;
		switch (fieldName)
		{
		case "name":
			value = name;
			return true;
		case "value":
			value = val.ToString("0.00");
			return true;
		}
		return false;
	}
}
