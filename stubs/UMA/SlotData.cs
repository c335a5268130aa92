// Stands in for UMA's SlotData: one body part of an avatar's recipe with the overlays (textures and colours) laid on it.
using System.Collections.Generic;

namespace UMA
{
	public class SlotData
	{
		public SlotDataAsset asset;
		List<OverlayData> overlayList = new List<OverlayData>();

		public SlotData(SlotDataAsset _asset)
		{
			asset = _asset;
		}

		public string slotName
		{
			get { return asset.slotName; }
		}

		public void AddOverlay(OverlayData _overlay)
		{
			overlayList.Add(_overlay);
		}

		public List<OverlayData> GetOverlayList()
		{
			return overlayList;
		}

		public void SetOverlayList(List<OverlayData> _list)
		{
			overlayList = _list;
		}
	}
}
