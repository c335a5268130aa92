using UnityEngine;

/// <summary>
/// Creates the entity of an entity class: a game object holding the class's C# component (and a
/// "Model" child for its model), placed and turned, given its id (new entities get the next free
/// one), its item stack or player profile, then initialised from the class.
/// </summary>
public static class EntityFactory
{
	private const int cFirstEntityId = 171;

	private static int nextEntityID = cFirstEntityId;

	public static Entity CreateEntity(int _entityClass, Vector3 _pos)
	{
		return CreateEntity(_entityClass, _pos, Vector3.zero);
	}

	public static Entity CreateEntity(int _entityClass, Vector3 _pos, Vector3 _rot)
	{
		EntityCreationData ecd = new EntityCreationData();
		ecd.entityClass = _entityClass;
		ecd.pos = _pos;
		ecd.rot = _rot;
		return CreateEntity(ecd);
	}

	// The player this game instance is played by (_bLocalPlayer) is made as its local player.
	public static Entity CreateEntity(EntityCreationData _ecd, bool _bLocalPlayer = false)
	{
		EntityClass ec = EntityClass.list[_ecd.entityClass];
		GameObject go = new GameObject(ec.entityClassName);
		go.SetActive(false);
		new GameObject("Model").transform.SetParent(go.transform);
		go.transform.position = _ecd.pos;
		Entity entity = (Entity)go.AddComponent(_bLocalPlayer ? typeof(EntityPlayerLocal) : ec.classname);
		int id = _ecd.id;
		if (id == -1)
		{
			id = nextEntityID++;
		}
		else if (id >= nextEntityID)
		{
			nextEntityID = id + 1;
		}
		entity.entityId = id;
		entity.entityClass = _ecd.entityClass;
		entity.world = GameManager.Instance.World;
		entity.position = _ecd.pos;
		entity.rotation = _ecd.rot;
		entity.lifetime = _ecd.lifetime;
		entity.belongsPlayerId = _ecd.belongsPlayerId;
		// Awake runs now, with the world and class known.
		go.SetActive(true);
		EntityItem item = entity as EntityItem;
		if (item != null && _ecd.itemStack != null)
		{
			item.itemStack = _ecd.itemStack.Clone();
		}
		EntityPlayer player = entity as EntityPlayer;
		if (player != null)
		{
			player.playerProfile = _ecd.playerProfile;
		}
		entity.Init(_ecd.entityClass);
		entity.PostInit();
		return entity;
	}

	public static void CleanupStatic()
	{
		nextEntityID = cFirstEntityId;
	}
}
