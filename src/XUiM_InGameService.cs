/// <summary>
/// The stats text of a service for its info window; "[ad9ca3]" marks the values.
/// </summary>
public class XUiM_InGameService : XUiModel
{
	public static string GetServiceStats(InGameService _service)
	{
		return string.Format("{0}: [ad9ca3]{1}[-]", Localization.Get("xuiCost"), _service.Price);
	}
}
