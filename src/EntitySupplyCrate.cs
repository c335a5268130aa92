using UnityEngine;

/// <summary>
/// A supply crate from an air drop, sinking on its parachute. It keeps the chunks around its
/// landing place loaded through its chunk observer until it is removed.
/// </summary>
public class EntitySupplyCrate : Entity
{
	private const float cSinkSpeed = 0.15f;

	public ChunkManager.ChunkObserver ChunkObserver;

	protected override void Awake()
	{
		base.Awake();
		scaledExtent = new Vector3(0.5f, 0.5f, 0.5f);
		height = 1f;
	}

	public override void OnUpdateEntity()
	{
		base.OnUpdateEntity();
		if (isEntityRemote)
		{
			return;
		}
		motion = new Vector3(0f, Mathf.Max(motion.y - world.Gravity, -cSinkSpeed), 0f);
		entityCollision(motion);
	}

	public override void OnEntityUnload()
	{
		base.OnEntityUnload();
		if (ChunkObserver != null)
		{
			world.GetGameManager().RemoveChunkObserver(ChunkObserver);
			ChunkObserver = null;
		}
		AIAirDrop.RemoveSupplyCrate(entityId);
	}
}
