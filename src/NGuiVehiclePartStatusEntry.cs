using UnityEngine;

/// <summary>
/// A row of the vehicle window's part list: the part, its name, quality and health bar. While the
/// pointer is over the row the part is highlighted on the vehicle preview.
/// </summary>
public class NGuiVehiclePartStatusEntry : MonoBehaviour
{
	public UILabel lblPartName;

	public UILabel lblPartQuality;

	public UISprite sprite;

	public VehiclePart part;

	public NGuiVehiclePartHighlight vehiclePartHighlight;

	protected void OnHover(bool _isOver)
	{
		if (vehiclePartHighlight != null)
		{
			vehiclePartHighlight.SetHighlighted(_isOver);
		}
	}
}
