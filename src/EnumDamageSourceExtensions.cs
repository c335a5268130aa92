/*
 * Which kinds of damage worn armor takes a share of.
 */
public static class EnumDamageSourceExtensions
{
	public static bool AffectedByArmor(EnumDamageSourceType _type)
	{
		switch (_type)
		{
		case EnumDamageSourceType.Bullet:
		case EnumDamageSourceType.Melee:
		case EnumDamageSourceType.Explosion:
		case EnumDamageSourceType.FallingBlock:
			return true;
		}
		return false;
	}
}
