/*
 * The HUD list of things just picked up or learned: each notification shows its icon in a row
 * (children with id "item") for a few seconds, newest first. SetYOffset moves the list up, e.g.
 * above the ammunition bar.
 */
using System.Collections.Generic;

public class XUiC_CollectedItemList : XUiController
{
	private const float ShowTime = 3f;

	private readonly List<string> icons = new List<string>();

	private readonly List<float> timesLeft = new List<float>();

	private XUiController[] rows;

	private int baseY;

	public override void Init()
	{
		base.Init();
		rows = GetChildrenById("item");
		baseY = viewComponent.Position.y;
	}

	public void AddIconNotification(string _iconName, bool _playSound)
	{
		icons.Insert(0, _iconName);
		timesLeft.Insert(0, ShowTime);
		if (_playSound)
		{
			Audio.Manager.PlayInsidePlayerHead("item_pickup");
		}
		showRows();
	}

	public void SetYOffset(int _yOffset)
	{
		viewComponent.Position = new Vector2i(viewComponent.Position.x, baseY + _yOffset);
	}

	public override void Update(float _dt)
	{
		base.Update(_dt);
		for (int i = timesLeft.Count - 1; i >= 0; i--)
		{
			timesLeft[i] -= _dt;
			if (timesLeft[i] <= 0f)
			{
				icons.RemoveAt(i);
				timesLeft.RemoveAt(i);
				showRows();
			}
		}
	}

	private void showRows()
	{
		for (int i = 0; i < rows.Length; i++)
		{
			((XUiV_Sprite)rows[i].ViewComponent).SpriteName = (i < icons.Count) ? icons[i] : string.Empty;
			rows[i].ViewComponent.IsVisible = i < icons.Count;
		}
	}
}
