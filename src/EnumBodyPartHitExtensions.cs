/// <summary>
/// Groups hit body parts by limb and side and maps a lower limb segment to the upper segment of the
/// same limb.
/// </summary>
public static class EnumBodyPartHitExtensions
{
    public static bool IsArm(this EnumBodyPartHit bodyPart)
    {
        return bodyPart == EnumBodyPartHit.LeftLowerArm || bodyPart == EnumBodyPartHit.LeftUpperArm ||
            bodyPart == EnumBodyPartHit.RightLowerArm || bodyPart == EnumBodyPartHit.RightUpperArm;
    }

    /// <summary>
    /// True for upper or lower segments of either leg.
    /// </summary>
    public static bool IsLeg(this EnumBodyPartHit bodyPart)
    {
        return bodyPart.IsLeftLeg() || bodyPart.IsRightLeg();
    }

    public static bool IsLeftLeg(this EnumBodyPartHit bodyPart)
    {
        return bodyPart == EnumBodyPartHit.LeftLowerLeg || bodyPart == EnumBodyPartHit.LeftUpperLeg;
    }

    public static bool IsRightLeg(this EnumBodyPartHit bodyPart)
    {
        return bodyPart == EnumBodyPartHit.RightLowerLeg || bodyPart == EnumBodyPartHit.RightUpperLeg;
    }

    /// <summary>
    /// Lower arm and leg segments map to the upper segment on the same side, as RightLowerLeg to
    /// RightUpperLeg; upper segments and any other part return unchanged.
    /// </summary>
    public static EnumBodyPartHit LowerToUpperLimb(this EnumBodyPartHit bodyPart)
    {
        switch (bodyPart)
        {
            case global::EnumBodyPartHit.LeftLowerArm: return global::EnumBodyPartHit.LeftUpperArm;
            case global::EnumBodyPartHit.LeftLowerLeg: return global::EnumBodyPartHit.LeftUpperLeg;
            case global::EnumBodyPartHit.RightLowerArm: return global::EnumBodyPartHit.RightUpperArm;
            case global::EnumBodyPartHit.RightLowerLeg: return global::EnumBodyPartHit.RightUpperLeg;
            default: return bodyPart;
        }
    }
}
