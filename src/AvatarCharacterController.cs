/*
 * Animates a player character's third-person body. The body's animator is kept in CharacterBody
 * (the character's model may bring it later than the controller is made); attack and use timers
 * run out here.
 */
using UnityEngine;

public class AvatarCharacterController : AvatarBipedController
{
	public class Body
	{
		public Animator Animator;
	}

	public Body CharacterBody = new Body();

	private bool bFPV;

	public override void SwitchModelAndView(string _modelName, bool _bFPV, bool _bMale)
	{
		bFPV = _bFPV;
		base.SwitchModelAndView(_modelName, _bFPV, _bMale);
		CharacterBody.Animator = anim;
	}

	/// <summary>
	/// In first person the own body is not drawn.
	/// </summary>
	public override void SetVisible(bool _b)
	{
		m_bVisible = _b;
		foreach (Renderer renderer in bipedTransform.GetComponentsInChildren<Renderer>())
		{
			renderer.enabled = _b && !bFPV;
		}
	}

	protected override void Update()
	{
		if (CharacterBody.Animator != null)
		{
			anim = CharacterBody.Animator;
		}
		base.Update();
		if (timeAttackAnimationPlaying > 0f)
		{
			timeAttackAnimationPlaying -= Time.deltaTime;
		}
		if (timeUseAnimationPlaying > 0f)
		{
			timeUseAnimationPlaying -= Time.deltaTime;
		}
	}
}
