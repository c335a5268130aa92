/*
 * The ground of a trader's prefab: blocks there are protected, and while the trader is closed
 * players and zombies inside its teleport box are moved out (see EntityAlive).
 */
public class TraderArea
{
	public Vector3i Position;

	public Vector3i PrefabSize;

	// How far the protection reaches beyond the prefab on each side.
	public Vector3i ProtectSize;

	// The teleport box, relative to Position.
	public Vector3i TeleportCenter;

	public Vector3i TeleportSize;

	public bool IsClosed;

	public TraderArea(Vector3i _position, Vector3i _prefabSize, Vector3i _protectSize, Vector3i _teleportCenter, Vector3i _teleportSize)
	{
		Position = _position;
		PrefabSize = _prefabSize;
		ProtectSize = _protectSize;
		TeleportCenter = _teleportCenter;
		TeleportSize = _teleportSize;
	}

	public bool IsWithinProtectArea(Vector3i _pos)
	{
		return isWithin(_pos, Position - ProtectSize, PrefabSize + ProtectSize + ProtectSize);
	}

	public bool IsWithinTeleportArea(Vector3i _pos)
	{
		return isWithin(_pos, Position + TeleportCenter, TeleportSize);
	}

	private static bool isWithin(Vector3i _pos, Vector3i _min, Vector3i _size)
	{
		return _pos.x >= _min.x && _pos.x < _min.x + _size.x && _pos.y >= _min.y && _pos.y < _min.y + _size.y && _pos.z >= _min.z && _pos.z < _min.z + _size.z;
	}

	public void SetClosed(World _world, bool _isClosed, bool _playSound)
	{
		IsClosed = _isClosed;
	}

	// The area's blocks come with its prefab and its protection is asked of the world, so a chunk
	// the prefab is copied into needs nothing more.
	public void CopyIntoChunk(WorldBase _world, Chunk _chunk)
	{
	}
}
