/*
 * A block marking where an entity spawns; its meta picks the entity class among the comma
 * separated SpawnClass property.
 */
public class BlockSpawnEntity : Block
{
	public string[] spawnClasses = new string[0];

	public override void Init()
	{
		base.Init();
		if (this.Properties.Values.ContainsKey("SpawnClass"))
		{
			this.spawnClasses = this.Properties.Values["SpawnClass"].Split(',');
		}
	}
}
