using UnityEngine;

/// <summary>
/// The plane of an air drop: it flies straight at 120 m/s for the ticks it was given and is then
/// gone.
/// </summary>
public class EntitySupplyPlane : Entity
{
	private Vector3 flightDirection;

	private int ticksToFly;

	public void SetDirectionToFly(Vector3 _direction, int _ticks)
	{
		flightDirection = _direction.normalized;
		ticksToFly = _ticks;
	}

	public override void OnUpdateEntity()
	{
		base.OnUpdateEntity();
		SetPosition(position + flightDirection * (AIAirDrop.kPlaneMetersPerSecond / 20f));
		if (--ticksToFly <= 0)
		{
			MarkToUnload();
		}
	}
}
