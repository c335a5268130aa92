/*
 * Where something spawns and which way (degrees about the up axis) it faces.
 */
using UnityEngine;

public struct SpawnPosition
{
	public Vector3 position;

	public float heading;

	public SpawnPosition(Vector3 _position, float _heading)
	{
		this.position = _position;
		this.heading = _heading;
	}
}
