/*
 * A tile entity with a lock: an owner, the users the owner or the password let in, a locked flag
 * and a password. Doors, storage and vending machines build on it.
 */
using System.Collections.Generic;
using System.IO;

public class TileEntitySecure : TileEntityLootContainer, ILockable
{
	private string owner = string.Empty;

	private List<string> allowedUsers = new List<string>();

	private bool bLocked;

	private string password = string.Empty;

	public TileEntitySecure(Chunk _chunk) : base(_chunk)
	{
	}

	public int GetEntityID()
	{
		return this.entityId;
	}

	public void SetEntityID(int _entityID)
	{
		this.entityId = _entityID;
	}

	public bool IsLocked()
	{
		return this.bLocked;
	}

	public void SetLocked(bool _isLocked)
	{
		this.bLocked = _isLocked;
		this.SetModified();
	}

	public string GetOwner()
	{
		return this.owner;
	}

	public void SetOwner(string _steamID)
	{
		this.owner = _steamID;
		this.SetModified();
	}

	public bool IsOwner(string _steamID)
	{
		return this.owner == _steamID;
	}

	public bool IsUserAllowed(string _steamID)
	{
		return this.IsOwner(_steamID) || this.allowedUsers.Contains(_steamID);
	}

	public List<string> GetUsers()
	{
		return this.allowedUsers;
	}

	public bool HasPassword()
	{
		return this.password.Length > 0;
	}

	public string GetPassword()
	{
		return this.password;
	}

	/// <summary>
	/// The owner sets a new password (which locks out everyone let in before); anyone else giving
	/// the password is let in. _changed tells whether the password or the users changed.
	/// </summary>
	public bool CheckPassword(string _password, string _steamID, out bool _changed)
	{
		_changed = false;
		if (this.IsOwner(_steamID))
		{
			if (_password != this.password)
			{
				this.password = _password;
				this.allowedUsers.Clear();
				_changed = true;
				this.SetModified();
			}
			return true;
		}
		if (_password != this.password)
		{
			return false;
		}
		if (!this.allowedUsers.Contains(_steamID))
		{
			this.allowedUsers.Add(_steamID);
			_changed = true;
			this.SetModified();
		}
		return true;
	}

	public override void read(BinaryReader _br)
	{
		base.read(_br);
		this.owner = _br.ReadString();
		this.bLocked = _br.ReadBoolean();
		this.password = _br.ReadString();
		this.allowedUsers.Clear();
		int count = _br.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			this.allowedUsers.Add(_br.ReadString());
		}
	}

	public override void write(BinaryWriter _bw)
	{
		base.write(_bw);
		_bw.Write(this.owner);
		_bw.Write(this.bLocked);
		_bw.Write(this.password);
		_bw.Write(this.allowedUsers.Count);
		for (int i = 0; i < this.allowedUsers.Count; i++)
		{
			_bw.Write(this.allowedUsers[i]);
		}
	}
}
