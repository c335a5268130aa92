using System.IO;
using UnityEngine;

/// <summary>
/// A player's saved state, kept as Player/&lt;player id&gt;.ttp in the save folder: where the player
/// stands and looks.
/// </summary>
public class PlayerDataFile
{
	public Vector3 position;

	public Vector3 rotation;

	public void FromPlayer(EntityPlayer _player)
	{
		position = _player.position;
		rotation = _player.rotation;
	}

	public void Save(string _dir, string _playerId)
	{
		Directory.CreateDirectory(_dir);
		using (BinaryWriter writer = new BinaryWriter(File.Create(_dir + "/" + _playerId + ".ttp")))
		{
			writer.Write(position.x);
			writer.Write(position.y);
			writer.Write(position.z);
			writer.Write(rotation.x);
			writer.Write(rotation.y);
			writer.Write(rotation.z);
		}
	}

	// False when the player has no file yet.
	public bool Load(string _dir, string _playerId)
	{
		string path = _dir + "/" + _playerId + ".ttp";
		if (!File.Exists(path))
		{
			return false;
		}
		using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
		{
			position = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
			rotation = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
		}
		return true;
	}
}
