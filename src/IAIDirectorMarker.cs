using UnityEngine;

/// <summary>
/// A noise, smell or other point of interest the AI director sends enemies to. Holders take a
/// reference and release it; a marker whose time ran out is no longer Valid.
/// </summary>
public interface IAIDirectorMarker
{
	Vector3 Position { get; }

	/// <summary>
	/// Where enemies should go, near Position.
	/// </summary>
	Vector3 TargetPosition { get; }

	float MaxRadius { get; }

	float TimeToLive { get; }

	bool Valid { get; }

	bool IsDistraction { get; }

	bool InterruptsNonPlayerAttack { get; }

	int Priority { get; }

	/// <summary>
	/// The player who made it, or null.
	/// </summary>
	EntityPlayer Player { get; }

	double IntensityForPosition(Vector3 _pos);

	void Reference();

	/// <summary>
	/// Drops a reference; true when it was the last one.
	/// </summary>
	bool Release();
}
