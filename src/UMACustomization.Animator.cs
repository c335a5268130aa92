/*
 * The rest of UMACustomization: the new character's animator, driven by the customization's
 * controller and kept in place (no root motion).
 */
using UnityEngine;

public partial class UMACustomization
{
	private void setupAnimator(Transform _avatar)
	{
		Animator animator = _avatar.GetComponent<Animator>();
		if (animator == null)
		{
			animator = _avatar.gameObject.AddComponent<Animator>();
		}
		if (animationController != null)
		{
			animator.runtimeAnimatorController = animationController;
		}
		animator.applyRootMotion = false;
	}
}
