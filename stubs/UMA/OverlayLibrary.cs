// Stands in for UMA's OverlayLibrary: the overlay assets known to the scene, instantiated by name.
using System.Collections.Generic;
using UnityEngine;

namespace UMA
{
	public class OverlayLibrary : MonoBehaviour
	{
		readonly Dictionary<string, OverlayDataAsset> overlays = new Dictionary<string, OverlayDataAsset>();

		public bool ContainsOverlay(string _name)
		{
			return _name != null && overlays.ContainsKey(_name);
		}

		/// <summary>
		/// A new overlay on the asset of that name; a name the library does not hold gets a bare
		/// asset of that name.
		/// </summary>
		public OverlayData InstantiateOverlay(string _name)
		{
			OverlayDataAsset asset;
			if (_name == null || !overlays.TryGetValue(_name, out asset))
			{
				asset = new OverlayDataAsset(_name);
			}
			return new OverlayData(asset);
		}
	}
}
