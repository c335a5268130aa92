// Stands in for UMA's OverlayDataAsset: an overlay's name.
namespace UMA
{
	public class OverlayDataAsset
	{
		public string overlayName;

		public OverlayDataAsset(string _overlayName)
		{
			overlayName = _overlayName;
		}
	}
}
