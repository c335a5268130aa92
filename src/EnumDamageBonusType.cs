/// <summary>
/// Damage bonus kinds of None, Sneak or Stun, with None at zero.
/// </summary>
public enum EnumDamageBonusType
{
	None,
	Sneak,
	Stun
}
