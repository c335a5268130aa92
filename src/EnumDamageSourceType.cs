/// <summary>
/// Sources of damage, with Undef as the zero default value.
/// </summary>
public enum EnumDamageSourceType
{
	Undef,
	Bullet,
	Melee,
	FallingBlock,
	Starve,
	Fall,
	Radiation,
	Explosion,
	BlockDamage,
	Suicide,
	Sickness,
	Disease,
	Drowning,
	Fire,
	Corrosive,
	Electrical
}
