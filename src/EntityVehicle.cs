using UnityEngine;

/// <summary>
/// An entity that is driven: it holds its Vehicle (the parts from the vehicle definition its class
/// names, by default one named like the class) and updates it each tick. It can be locked by an owner and have its
/// parts filled when it is first put into the world.
/// </summary>
public class EntityVehicle : EntityAlive
{
	public bool isLocked;

	/// <summary>
	/// Someone has the vehicle's window open.
	/// </summary>
	public bool isInteractionLocked;

	/// <summary>
	/// The collider other entities run into while nobody drives.
	/// </summary>
	public Collider nativeCollider;

	protected Vehicle vehicle;

	protected override void Awake()
	{
		base.Awake();
		nativeCollider = GetComponent<Collider>();
	}

	public override void Init(int _entityClass)
	{
		base.Init(_entityClass);
		EntityClass ec = EntityClass.list[_entityClass];
		vehicle = new Vehicle(ec.Properties.GetString("Vehicle", ec.entityClassName), this);
		vehicle.InitPrefabConnections();
	}

	public Vehicle GetVehicle()
	{
		return vehicle;
	}

	/// <summary>
	/// Gives every empty part slot a new item of the kind its "item" property names.
	/// </summary>
	public void PopulatePartData()
	{
		foreach (VehiclePart part in vehicle.GetParts())
		{
			string itemName = part.GetProperty("item");
			if (part.GetSlotType() != string.Empty && part.GetItemValue().IsEmpty() && itemName != string.Empty)
			{
				vehicle.SetPartInSlot(part.GetTag(), ItemClass.GetItem(itemName));
			}
		}
	}

	/// <summary>
	/// The player (by id) who owns the vehicle; the vehicle keeps the owner's entity id.
	/// </summary>
	public void SetOwner(string _playerId)
	{
		PersistentPlayerData owner = GameManager.Instance.persistentPlayers != null ? GameManager.Instance.persistentPlayers.GetPlayerData(_playerId) : null;
		vehicle.OwnerId = owner != null ? owner.EntityId : -1;
	}

	public void SetHeadlightActive(bool _active)
	{
		vehicle.EmitEvent(_active ? VPHeadlight.Event.On : VPHeadlight.Event.Off);
	}

	public override void OnUpdateLive()
	{
		base.OnUpdateLive();
		vehicle.Update(0.05f);
	}

	/// <summary>
	/// Destroys the vehicle at once.
	/// </summary>
	public void Kill()
	{
		Kill(DamageResponse.New(true));
		MarkToUnload();
	}
}
