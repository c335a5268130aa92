/*
 * Reads blocks either by three integer coordinates or by a single Vector3i position.
 */
using UnityEngine;

public interface IBlockAccess
{
	BlockValue GetBlock(int x, int y, int z);

	BlockValue GetBlock(Vector3i _pos);
}
