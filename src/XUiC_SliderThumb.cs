/*
 * Lets the user drag a slider thumb horizontally, but only after the pointer has hovered it. Each
 * drag frame moves the thumb by the mouse's x delta, clamped to 100 to 300, which is the range
 * XUiC_Slider reads back as a value from 0 to 1.
 */
using UnityEngine;

public class XUiC_SliderThumb : XUiController
{
	private bool wasHovered;

	private Vector2i oldMousePos = new Vector2i(-100000, -100000);

	public override void Init()
	{
		base.Init();
		ViewComponent.EventOnHover = true;
	}

	protected override void OnHovered(OnHoverEventArgs _e)
	{
		base.OnHovered(_e);
		wasHovered = _e.IsOver;
		// Each hover change resets the last mouse position to the sentinel, so the next drag
		// starts from the current mouse position.
		oldMousePos = new Vector2i(-100000, -100000);
	}

	protected override void OnDragged(OnDragEventArgs _e)
	{
		base.OnDragged(_e);
		if (!wasHovered)
		{
			return;
		}
		Vector2i mouseXUIPosition = XUi.GetMouseXUIPosition();
		if (oldMousePos == new Vector2i(-100000, -100000))
		{
			// On the first drag frame the delta is zero, so the thumb does not jump.
			oldMousePos = XUi.GetMouseXUIPosition();
		}
		float thumbX = ViewComponent.UiTransform.localPosition.x + (mouseXUIPosition.x - oldMousePos.x);
		thumbX = Mathf.Clamp(thumbX, 100f, 300f);
		oldMousePos = mouseXUIPosition;
		// Both the transform and the view Position are updated so the slider's reading matches
		// what is shown.
		ViewComponent.UiTransform.localPosition = new Vector3(thumbX, ViewComponent.UiTransform.localPosition.y, ViewComponent.UiTransform.localPosition.z);
		ViewComponent.Position = new Vector2i((int)thumbX, ViewComponent.Position.y);
	}
}
