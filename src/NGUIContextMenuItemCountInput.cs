/*
 * Row that hosts a UICountInput control beside its label. The control is wired to the count-input
 * level's limits, start value and change event, and the row's own background never takes clicks.
 */
using UnityEngine;

public class NGUIContextMenuItemCountInput : ContextMenuItem
{
	private UICountInput countInput;
	private NGUIItemContextMenuLevelCountInput contextMenuLevelCountInput;

	public NGUIContextMenuItemCountInput() : base()
	{
	}

	/// <summary>
	/// Adds the control's width, so the level sizes the row to fit it.
	/// </summary>
	public override int GetItemWidth()
	{
		return base.GetItemWidth() + this.countInput.GetWidth();
	}

	public int GetInputCount()
	{
		return this.countInput.GetCount();
	}

	public override void Initialize(UIContextMenuManager _contextMenuManager, ContextMenuLevel _contextMenuLevel, ContextMenuItemMetaData _metaData)
	{
		base.Initialize(_contextMenuManager, _contextMenuLevel, _metaData);

		this.contextMenuLevelCountInput = this.contextMenuLevel as NGUIItemContextMenuLevelCountInput;
		this.countInput = base.transform.Find("CountInput").gameObject.GetComponent<UICountInput>();

		this.countInput.gameObject.SetActive(true);
		// Places the control 36 units past the label's position plus its width.
		this.countInput.transform.position = this.lblContent.transform.position + new Vector3(this.lblContent.width + 36, 0, 0);
	}

	public override void PostInitialize()
	{
		this.backgroundHighlight.GetComponent<BoxCollider>().enabled = false;

		if (!this.contextMenuLevelCountInput.IsInputDisabled())
		{
			// The control gets the level's onCountInputChange, the same event that action rows add
			// their handlers to.
			this.countInput.onCountInputChange = this.contextMenuLevelCountInput.onCountInputChange;
			this.countInput.SetMinCount(this.contextMenuLevelCountInput.GetMinInputCount());
			this.countInput.SetMaxCount(this.contextMenuLevelCountInput.GetMaxInputCount());
		}
		else
		{
			this.lblContent.color = this.disabledColor;
			// When input is disabled, both limits are set to 0.
			this.countInput.SetMinCount(0);
			this.countInput.SetMaxCount(0);
		}

		// The start value is given after the limits have been set.
		this.countInput.Initialize(this.contextMenuLevelCountInput.GetStartInputCount());
	}

	protected override bool UseIcon()
	{
		return false;
	}

	protected override string GetText()
	{
		return Localization.Get("xuiContextMenuTransferCount", string.Empty);
	}
}
