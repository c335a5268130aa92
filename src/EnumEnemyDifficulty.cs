/// <summary>
/// Enemy difficulty levels, with Normal at zero and Feral at one.
/// </summary>
public enum EnumEnemyDifficulty
{
	Normal = 0,
	Feral
}
