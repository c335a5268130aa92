using UnityEngine;

namespace Legacy
{
	/// <summary>
	/// One block a path goes through: the block the entity's feet stand in, with a shift for
	/// blocks that stand higher or lower, and whether it is climbed (ladder) facing a given yaw.
	/// </summary>
	public class PathPoint
	{
		public int xCoord;

		public int yCoord;

		public int zCoord;

		public Vector3 blockShiftModifier;

		public bool isClimb;

		public bool shouldYaw;

		public float yaw;

		public PathPoint(int _x, int _y, int _z)
		{
			xCoord = _x;
			yCoord = _y;
			zCoord = _z;
		}

		public float GetDistanceSq(int _x, int _y, int _z)
		{
			float dx = _x - xCoord;
			float dy = _y - yCoord;
			float dz = _z - zCoord;
			return dx * dx + dy * dy + dz * dz;
		}

		/// <summary>
		/// Where the entity's feet go: the middle of the block, shifted.
		/// </summary>
		public Vector3 AdjustedPositionForEntity(EntityAlive _entity)
		{
			return new Vector3(xCoord + 0.5f, yCoord, zCoord + 0.5f) + blockShiftModifier;
		}

		public override string ToString()
		{
			return xCoord + ", " + yCoord + ", " + zCoord;
		}
	}
}
