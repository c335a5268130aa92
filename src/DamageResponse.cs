/*
 * The outcome of one hit as the damaged entity worked it out: how strong it was, where it landed,
 * whether it stuns, dismembers, cripples or kills. It is sent to the other peers and replayed there.
 */
public struct DamageResponse
{
	public DamageSource Source;

	public int Strength;

	// The damage that remains after what the entity's health could take.
	public int ModStrength;

	public bool Critical;

	public bool Fatal;

	public Utils.EnumHitDirection HitDirection;

	public EnumBodyPartHit HitBodyPart;

	public XMLData.Item.EnumEquipmentSlot ArmorSlot;

	public float ArmorDamage;

	public int MovementState;

	public float Random;

	public float ImpulseScale;

	public bool PainHit;

	public EnumEntityStunType Stun;

	public float StunDuration;

	public bool Dismember;

	public bool TurnIntoCrawler;

	public bool CrippleLegs;

	public static DamageResponse New(bool _fatal)
	{
		return New(new DamageSource(EnumDamageSourceType.Undef), _fatal);
	}

	public static DamageResponse New(DamageSource _source, bool _fatal)
	{
		DamageResponse result = default(DamageResponse);
		result.Source = _source;
		result.Fatal = _fatal;
		result.ArmorSlot = XMLData.Item.EnumEquipmentSlot.Count;
		result.ImpulseScale = 1f;
		return result;
	}
}
