/// <summary>
/// A block position with a distance test.
/// </summary>
public class ChunkCoordinates
{
	public Vector3i position;

	public ChunkCoordinates(int _x, int _y, int _z)
	{
		this.position = new Vector3i(_x, _y, _z);
	}

	public float getDistanceSquared(int _x, int _y, int _z)
	{
		float dx = this.position.x - _x;
		float dy = this.position.y - _y;
		float dz = this.position.z - _z;
		return dx * dx + dy * dy + dz * dz;
	}
}
