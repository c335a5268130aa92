// Stands in for UMA's OverlayData: an overlay laid on a slot, with one colour per channel.
using UnityEngine;

namespace UMA
{
	public class OverlayData
	{
		public OverlayDataAsset asset;
		public Color[] colors = new Color[] { Color.white };

		public OverlayData(OverlayDataAsset _asset)
		{
			asset = _asset;
		}

		public void SetColor(int _channel, Color _color)
		{
			if (_channel >= colors.Length)
			{
				Color[] grown = new Color[_channel + 1];
				for (int i = 0; i < grown.Length; i++)
				{
					grown[i] = i < colors.Length ? colors[i] : Color.white;
				}
				colors = grown;
			}
			colors[_channel] = _color;
		}
	}
}
