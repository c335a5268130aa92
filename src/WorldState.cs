using System.IO;

/// <summary>
/// The head of a saved game (main.ttw in its save folder): the world time and the game mode's id.
/// </summary>
public class WorldState
{
	private const string cMagic = "ttw";

	private const byte cVersion = 1;

	public ulong worldTime;

	public int activeGameMode;

	// False when the file is not a saved game head of this version.
	public bool Load(string _filename)
	{
		using (BinaryReader reader = new BinaryReader(File.OpenRead(_filename)))
		{
			if (reader.ReadString() != cMagic || reader.ReadByte() != cVersion)
			{
				return false;
			}
			worldTime = reader.ReadUInt64();
			activeGameMode = reader.ReadInt32();
		}
		return true;
	}

	public void Save(string _filename)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_filename)));
		using (BinaryWriter writer = new BinaryWriter(File.Create(_filename)))
		{
			writer.Write(cMagic);
			writer.Write(cVersion);
			writer.Write(worldTime);
			writer.Write(activeGameMode);
		}
	}
}
