/*
 * A block drawn by a model (prefab) of the given name, moved by an offset.
 */
using UnityEngine;

public class BlockShapeModelEntity : BlockShape
{
	public string modelName;

	public Vector3 modelOffset;
}
