using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The markers (noises, smells) enemies may be sent after. Each tick markers that are no longer
/// valid are dropped. (Nothing in the game places markers yet.)
/// </summary>
public class AIDirectorMarkerManagementComponent : AIDirectorComponent
{
	private List<IAIDirectorMarker> markers = new List<IAIDirectorMarker>();

	/// <summary>
	/// The marker felt strongest at _pos, if stronger than _intensity (which it then holds).
	/// </summary>
	public IAIDirectorMarker FindBestMarker(Vector3 _pos, ref double _intensity)
	{
		IAIDirectorMarker best = null;
		for (int i = 0; i < markers.Count; i++)
		{
			IAIDirectorMarker marker = markers[i];
			if (!marker.Valid)
			{
				continue;
			}
			double intensity = marker.IntensityForPosition(_pos);
			if (intensity > _intensity)
			{
				_intensity = intensity;
				best = marker;
			}
		}
		return best;
	}

	public override void Tick(double _dt)
	{
		for (int i = markers.Count - 1; i >= 0; i--)
		{
			if (!markers[i].Valid)
			{
				markers[i].Release();
				markers.RemoveAt(i);
			}
		}
	}
}
