/// <summary>
/// Body parts a hit can register on, with None at zero.
/// </summary>
public enum EnumBodyPartHit
{
	None,
	Torso,
	Head,
	LeftUpperArm,
	RightUpperArm,
	LeftUpperLeg,
	RightUpperLeg,
	LeftLowerArm,
	RightLowerArm,
	LeftLowerLeg,
	RightLowerLeg
}
