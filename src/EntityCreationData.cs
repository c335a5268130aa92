using System.IO;
using UnityEngine;

/// <summary>
/// What it takes to create an entity, also elsewhere (e.g. a client asking the server): its class,
/// id (-1 for a new one), place and turn, for dropped items the stack, owner and lifetime, and for
/// players their profile.
/// </summary>
public class EntityCreationData
{
	public int entityClass;

	public int id = -1;

	public Vector3 pos;

	public Vector3 rot;

	public float lifetime = float.MaxValue;

	public int belongsPlayerId = -1;

	public ItemStack itemStack;

	public PlayerProfile playerProfile;

	public void write(BinaryWriter _bw, bool _bNetworkWrite)
	{
		_bw.Write(entityClass);
		_bw.Write(id);
		NetworkUtils.Write(_bw, pos);
		NetworkUtils.Write(_bw, rot);
		_bw.Write(lifetime);
		_bw.Write(belongsPlayerId);
		_bw.Write(itemStack != null);
		if (itemStack != null)
		{
			itemStack.Write(_bw);
		}
		_bw.Write(playerProfile != null);
		if (playerProfile != null)
		{
			playerProfile.Write(_bw);
		}
	}

	public void read(BinaryReader _br, bool _bNetworkRead)
	{
		entityClass = _br.ReadInt32();
		id = _br.ReadInt32();
		pos = NetworkUtils.ReadVector3(_br);
		rot = NetworkUtils.ReadVector3(_br);
		lifetime = _br.ReadSingle();
		belongsPlayerId = _br.ReadInt32();
		if (_br.ReadBoolean())
		{
			itemStack = new ItemStack();
			itemStack.Read(_br);
		}
		if (_br.ReadBoolean())
		{
			playerProfile = PlayerProfile.Read(_br);
		}
	}
}
