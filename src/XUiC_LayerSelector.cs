/// <summary>
/// Cycles a selector through the EquipmentLayers values and shows the current one's name. Back and
/// forward wrap the index, so below 0 becomes 3 and above 3 becomes 0. Each press, and OnOpen,
/// relabels the selector, and each press raises OnSelectedLayerChanged with the index.
/// </summary>
public class XUiC_LayerSelector : XUiC_Selector
{
	private XUiEvent_SelectedLayerChanged selectedValueChanged;

	public event XUiEvent_SelectedLayerChanged OnSelectedLayerChanged
	{
		add
		{
			this.selectedValueChanged += value;
		}
		remove
		{
			this.selectedValueChanged -= value;
		}
	}

	public override void OnOpen()
	{
		base.OnOpen();
		this.currentValue.Text = ((EquipmentLayers)this.selectedIndex).ToString();
	}

	public override void BackPressed()
	{
		if (this.selectedIndex < 0)
		{
			this.selectedIndex = (int)EquipmentLayers.Outer;
		}
		this.currentValue.Text = ((EquipmentLayers)this.selectedIndex).ToString();
		if (this.selectedValueChanged != null)
		{
			this.selectedValueChanged(this.selectedIndex);
		}
	}

	public override void ForwardPressed()
	{
		if (this.selectedIndex > (int)EquipmentLayers.Outer)
		{
			this.selectedIndex = 0;
		}
		this.currentValue.Text = ((EquipmentLayers)this.selectedIndex).ToString();
		if (this.selectedValueChanged != null)
		{
			this.selectedValueChanged(this.selectedIndex);
		}
	}
}
