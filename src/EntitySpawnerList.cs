/*
 * Keeps a versioned list of EntitySpawner objects; each element is saved with its own Write and
 * rebuilt with Read.
 */
using System.IO;

public class EntitySpawnerList : PList<EntitySpawner>
{
	public static uint CurrentSaveVersion = 1u;

	public EntitySpawnerList()
		: base(CurrentSaveVersion)
	{
		writeElement = delegate(BinaryWriter w, EntitySpawner es)
		{
			es.Write(w);
		};
		readElement = delegate(BinaryReader br, uint version)
		{
			EntitySpawner es = new EntitySpawner();
			es.Read(br);
			return es;
		};
	}
}
