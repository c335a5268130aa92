// Stands in for the engine (UnityEngine): the animator's assets and enums; they hold only what they are given.
namespace UnityEngine
{
	/// <summary>
	/// The engine's controller exposes its animation clips and the engine's Avatar has isHuman and
	/// isValid; these two classes add no member to Object.
	/// </summary>
	public class RuntimeAnimatorController : Object
	{
	}

	public class Avatar : Object
	{
	}

	public enum AnimatorCullingMode
	{
		AlwaysAnimate,
		CullUpdateTransforms,
		CullCompletely
	}

	public enum AvatarIKGoal
	{
		LeftFoot,
		RightFoot,
		LeftHand,
		RightHand
	}

	public enum HumanBodyBones
	{
		Hips, LeftUpperLeg, RightUpperLeg, LeftLowerLeg, RightLowerLeg, LeftFoot, RightFoot, Spine, Chest, Neck, Head,
		LeftShoulder, RightShoulder, LeftUpperArm, RightUpperArm, LeftLowerArm, RightLowerArm, LeftHand, RightHand,
		LeftToes, RightToes, LeftEye, RightEye, Jaw,
		LeftThumbProximal, LeftThumbIntermediate, LeftThumbDistal, LeftIndexProximal, LeftIndexIntermediate, LeftIndexDistal,
		LeftMiddleProximal, LeftMiddleIntermediate, LeftMiddleDistal, LeftRingProximal, LeftRingIntermediate, LeftRingDistal,
		LeftLittleProximal, LeftLittleIntermediate, LeftLittleDistal,
		RightThumbProximal, RightThumbIntermediate, RightThumbDistal, RightIndexProximal, RightIndexIntermediate, RightIndexDistal,
		RightMiddleProximal, RightMiddleIntermediate, RightMiddleDistal, RightRingProximal, RightRingIntermediate, RightRingDistal,
		RightLittleProximal, RightLittleIntermediate, RightLittleDistal,
		LastBone
	}
}
