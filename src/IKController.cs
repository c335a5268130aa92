/*
 * On each IK pass, it pins the Animator's hands to rightHandTarget and leftHandTarget with full
 * position and rotation weight, or sets a hand's weights to zero when its target is unset.
 */
using UnityEngine;

public class IKController : MonoBehaviour
{
	public void Start()
	{
		this.animator = base.GetComponent<Animator>();
		this.ikOffset = new Vector3(0f, 0.25f, 0f);
	}

	public void OnAnimatorIK()
	{
		// Unity's bool conversion skips all IK when no Animator was found in Start or it has been
		// destroyed.
		if (this.animator)
		{
			if (this.rightHandTarget != null)
			{
				this.animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1f);
				this.animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1f);
				this.animator.SetIKPosition(AvatarIKGoal.RightHand, this.rightHandTarget.position);
				this.animator.SetIKRotation(AvatarIKGoal.RightHand, this.rightHandTarget.rotation);
			}
			else
			{
				// Zero weights let the animated pose drive this hand instead of an IK goal.
				this.animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0f);
				this.animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0f);
			}
			if (this.leftHandTarget != null)
			{
				this.animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1f);
				this.animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1f);
				this.animator.SetIKPosition(AvatarIKGoal.LeftHand, this.leftHandTarget.position);
				this.animator.SetIKRotation(AvatarIKGoal.LeftHand, this.leftHandTarget.rotation);
				// The return skips the left-hand release below, which is reached only when
				// leftHandTarget is null.
				return;
			}
			this.animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 0f);
			this.animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 0f);
		}
	}

	private Animator animator;

	public Transform rightHandTarget;

	public Transform leftHandTarget;

	public bool isRemote;

	private Vector3 ikOffset;
}
