using UnityEngine;

/// <summary>
/// A stack of items lying in the world: it falls and slides to rest, and is gone when its
/// lifetime runs out.
/// </summary>
public class EntityItem : Entity
{
	public static int ItemInstanceCount;

	public ItemStack itemStack = ItemStack.Empty.Clone();

	protected override void Awake()
	{
		base.Awake();
		ItemInstanceCount++;
		scaledExtent = new Vector3(0.125f, 0.125f, 0.125f);
		height = 0.25f;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		ItemInstanceCount--;
	}

	public override void OnUpdateEntity()
	{
		base.OnUpdateEntity();
		if (isEntityRemote)
		{
			return;
		}
		motion.y -= world.Gravity;
		entityCollision(motion);
		motion *= onGround ? 0.5f : 0.98f;
		if (lifetime != float.MaxValue)
		{
			lifetime -= 0.05f;
			if (lifetime <= 0f)
			{
				MarkToUnload();
			}
		}
	}

	public override void Kill(DamageResponse _dmResponse)
	{
		base.Kill(_dmResponse);
		MarkToUnload();
	}

	public override string ToString()
	{
		return "EntityItem[" + itemStack + "]{entityid=" + entityId + "}";
	}
}
