/// <summary>
/// How enemies spawn, as the EnemySpawnMode pref holds it.
/// </summary>
public enum EnumEnemySpawnMode
{
	Horde = 1
}
