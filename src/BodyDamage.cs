/*
 * Damage an entity took per body part, the stun it is in, and the limbs it lost or has crippled. It
 * is a value held by the entity, so a new entity starts unharmed.
 */
public struct BodyDamage
{
	public int Head;

	public int Chest;

	public int LeftUpperArm;

	public int RightUpperArm;

	public int LeftLowerArm;

	public int RightLowerArm;

	public int LeftUpperLeg;

	public int RightUpperLeg;

	public int LeftLowerLeg;

	public int RightLowerLeg;

	// Damage gathered towards a knockdown; cleared once a stun starts.
	public int StunKnee;

	public int StunProne;

	public EnumEntityStunType CurrentStun;

	public float StunDuration;

	public bool DismemberedHead;

	public bool DismemberedLeftUpperArm;

	public bool DismemberedRightUpperArm;

	public bool DismemberedLeftLowerArm;

	public bool DismemberedRightLowerArm;

	public bool DismemberedLeftUpperLeg;

	public bool DismemberedRightUpperLeg;

	public bool DismemberedLeftLowerLeg;

	public bool DismemberedRightLowerLeg;

	public bool CrippledLeftLeg;

	public bool CrippledRightLeg;

	public bool ShouldBeCrawler;

	public int TotalLeftLeg
	{
		get
		{
			return LeftUpperLeg + LeftLowerLeg;
		}
	}

	public int TotalRightLeg
	{
		get
		{
			return RightUpperLeg + RightLowerLeg;
		}
	}

	public int TotalLegs
	{
		get
		{
			return TotalLeftLeg + TotalRightLeg;
		}
	}

	public bool HasLeftLeg
	{
		get
		{
			return !DismemberedLeftUpperLeg && !DismemberedLeftLowerLeg;
		}
	}

	public bool HasRightLeg
	{
		get
		{
			return !DismemberedRightUpperLeg && !DismemberedRightLowerLeg;
		}
	}

	private bool hasLeftArm
	{
		get
		{
			return !DismemberedLeftUpperArm && !DismemberedLeftLowerArm;
		}
	}

	private bool hasRightArm
	{
		get
		{
			return !DismemberedRightUpperArm && !DismemberedRightLowerArm;
		}
	}

	public bool HasArmsOrLegs
	{
		get
		{
			return HasLeftLeg || HasRightLeg || hasLeftArm || hasRightArm;
		}
	}

	public bool HasNoArmsAndLegs
	{
		get
		{
			return !HasArmsOrLegs;
		}
	}
}
