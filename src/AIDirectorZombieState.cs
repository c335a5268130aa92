/*
 * Pooled per-enemy record that holds the tracked enemy, its current marker and intensity, and a
 * countdown to its next marker search. Construct prepares it after allocation, and Reset empties
 * it before it goes back to the pool.
 */
using UnityEngine;

public class AIDirectorZombieState : IMemoryPoolableObject
{
	private EntityEnemy trackedZombie;

	private IAIDirectorMarker currentMarker;

	private double currentMarkerIntensity;

	public double nextMarkerTime;

	public IAIDirectorMarker Marker => currentMarker;

	public double MarkerIntensity => currentMarkerIntensity;

	public EntityEnemy Zombie => trackedZombie;

	public AIDirectorZombieState Construct(EntityEnemy zombie)
	{
		trackedZombie = zombie;
		nextMarkerTime = 0.0;
		return this;
	}

	public void Reset()
	{
		trackedZombie = null;
		if (currentMarker != null)
		{
			currentMarkerIntensity = 0.0;
			currentMarker.Release();
			currentMarker = null;
		}
	}

	public void Cleanup()
	{
	}

	/// <summary>
	/// Each marker held is referenced once and released once when it is replaced, cleared or reset,
	/// so reference counts stay balanced.
	/// </summary>
	public void SetMarker(IAIDirectorMarker marker, double intensity)
	{
		if (currentMarker != null)
		{
			currentMarker.Release();
			currentMarkerIntensity = 0.0;
		}
		currentMarker = marker;
		if (currentMarker != null)
		{
			currentMarker.Reference();
			currentMarkerIntensity = intensity;
		}
	}
}
