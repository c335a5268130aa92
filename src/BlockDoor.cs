/// <summary>
/// A door block; the lowest bit of its meta tells whether it stands open.
/// </summary>
public class BlockDoor : Block
{
	public bool IsOpen(WorldBase _world, int _x, int _y, int _z)
	{
		return (_world.GetBlock(_x, _y, _z).meta & 1) != 0;
	}
}
