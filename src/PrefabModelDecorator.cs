/*
 * Places copies of a prefab as decoration: how many may still be placed, its size, and its
 * rotation, which works on a copy of its own so the shared prefab stays as loaded.
 */
public class PrefabModelDecorator
{
	public Prefab prefab;
	public int iPlaceCount;

	public PrefabModelDecorator(Prefab _prefab, int _placeCount)
	{
		prefab = _prefab;
		iPlaceCount = _placeCount;
	}

	public Vector3i GetSize()
	{
		return prefab.size;
	}

	/// <summary>
	/// Takes a copy of the prefab before RotateY turns it.
	/// </summary>
	public void PrepareRotate()
	{
		prefab = prefab.Clone();
	}

	/// <summary>
	/// A quarter turn around the vertical axis.
	/// </summary>
	public void RotateY()
	{
		prefab.RotateY(false);
	}

	/// <summary>
	/// Copies the prefab's blocks at _worldPos into _chunk, replacing what is there.
	/// </summary>
	public void CopyIntoWorldLocal(World _world, Chunk _chunk, Vector3i _worldPos)
	{
		prefab.CopyBlocksIntoChunk(_world, _chunk, _worldPos, Utils.RandomFromSeedOnPos(_worldPos.x, _worldPos.z, _worldPos.y), true);
	}
}
