/*
 * Drives a legacy Unity Animation component on a fixed biped bone hierarchy for an entity, as its
 * IAvatarController. Awake finds bones by fixed child paths and sets each clip's wrap mode, layer,
 * speed and mixing bones. It also adds mesh colliders to body-part meshes, combines the skinned
 * meshes and hides the visual root until SetVisible shows it. Each Update, while visible and
 * alive, turns the entity's position change into a movement speed, chooses idle or walk, and picks
 * upper-body clips from short timers set by the Start... methods and from the aiming, gun and
 * reload flags. LateUpdate then overrides pelvis, chest and shoulder rotations from the head
 * pitch, and SetSkinTexture moves the entity's skin texture into the renderer's material.
 */
using System;
using UnityEngine;

public class GameObjectBipedAnimation : MonoBehaviour, IAvatarController
{
	/// <summary>
	/// Clip names are keys into the body's Animation component; fireAnimation and
	/// reloadAttackAnimation name the same clip, as do attackAnimation and useAnimation, so their
	/// settings in Awake land on one shared AnimationState.
	/// </summary>
	private string idleAnimation = "Idle";

	private string walkingAnimName = "Walking";

	private string fireAnimation = "FireLayer";

	private string aimAnimation = "Aim";

	private string aimOffsetAnimation = "AimOffset";

	private string attackAnimation = "TakeDown";

	private string attackFPAnimation = "FirstPerson";

	private string attackFPAnimationFast = "FirstPersonFast";

	private string attackAnimation02 = "BowAim02";

	private string attackAnimation03 = "BowAimMovement";

	private string useAnimation = "TakeDown";

	private string reloadAttackAnimation = "FireLayer";

	private string reloadAnimationNormal = "ReloadNormal";

	private string reloadAnimationAim = "ReloadAim";

	private string reloadAnimationAimMove = "ReloadAimMove";

	private string reloadAnimation = "Reload";

	private string injuredAnimation = "Injured";

	private string injuredAnimation02 = "Injured02";

	private string emergencyAnimation = "Emergency";

	private Transform skeleton;

	private Transform body;

	private Transform scaleAgent;

	private Transform rootBoneTransform;

	private Transform pelvisBone;

	private Transform chestBone;

	private Transform leftShoulder;

	private Transform rightShoulder;

	private Transform rightArm;

	private Transform rightArmPos;

	/// <summary>
	/// Head pitch stored by SetHeadAngles; LateUpdate applies it to the pelvis, chest and right
	/// shoulder each frame.
	/// </summary>
	private float currentNick;

	private bool bAlwaysWalk;

	private bool bVisible;

	private bool bAiming;

	private bool PlayItemInHandsAnim;

	private bool bGun;

	private bool bIdle;

	private bool bReloadAnimation;

	private EntityAlive entityAlive;

	private Texture2D backTexture;

	private float walkTimeout;

	/// <summary>
	/// Advances by moveSpeed * 0.1 per frame while walking on ground and feeds the cosine of the
	/// vertical bob.
	/// </summary>
	private float walkPhase;

	/// <summary>
	/// Added to skeletonBaseY at the end of Update; while walking it ranges from (−1 − 0.3) / 20 =
	/// −0.065 to (1 − 0.3) / 20 = 0.035.
	/// </summary>
	private float bobOffsetY;

	private float skeletonBaseY;

	/// <summary>
	/// Countdown in seconds, set to 0.2 by StartAnimationAttack and reduced by deltaTime in Update;
	/// while it is positive, the attack clip on layer 4 keeps looping.
	/// </summary>
	private float animationAttackStart;

	private float animationUseStart;

	/// <summary>
	/// Set to 0.2 by StartAnimationFiring and reset to zero by Update on the next frame that holds
	/// a holdable item, which starts one reload clip per shot.
	/// </summary>
	private float animationFireStart;

	private bool bRagdoll;

	/// <summary>
	/// Extra chest pitch in degrees added on unaimed shots, capped at 12 and eased back toward zero
	/// in LateUpdate.
	/// </summary>
	private float rightHandRotationOffset;

	/// <summary>
	/// Last accepted per-axis speeds; for remote entities they only rise to new measurements and
	/// otherwise decay by 10% per frame.
	/// </summary>
	private float speedMyX;

	private float speedMyZ;

	/// <summary>
	/// Movement speed carried between frames, used when no new measurement is accepted.
	/// </summary>
	private float moveToAnim;

	/// <summary>
	/// Makes sure the Animation component is stopped once on death; SetAlive clears it so a later
	/// death stops it again.
	/// </summary>
	private bool bDeath;

	private SkinnedMeshRenderer skinnedRenderer;

	/// <summary>
	/// Texture this component created when copying a skin, kept so it can be destroyed before the
	/// next copy replaces it.
	/// </summary>
	private Texture2D ownedSkinCopy;

	protected void Awake()
	{
		// entityAlive may be null; then no colliders are attached and Update treats the avatar as
		// permanently idle.
		this.entityAlive = base.transform.gameObject.GetComponent<EntityAlive>();
		// Each Find depends on the one before it, so a renamed or missing node ends Awake with a
		// NullReferenceException.
		this.skeleton = base.transform.Find("Skeleton");
		this.scaleAgent = this.skeleton.Find("LookAgent");
		this.body = this.scaleAgent.Find("Body");
		this.rootBoneTransform = this.body.Find("Bip001");
		this.pelvisBone = this.rootBoneTransform.Find("Bip001 Pelvis");
		this.rightShoulder = this.rootBoneTransform.Find("Bip001 R Clavicle");
		this.chestBone = this.rootBoneTransform.Find("Bip001 Spine");
		this.leftShoulder = this.chestBone.Find("Bip001 L Clavicle");
		this.rightArm = this.leftShoulder.Find("R UpperArm");
		this.rightArmPos = this.rightArm.Find("R Forearm/R Hand/R HandEquipmentPos");
		// Rest height captured before any bob is applied, so Update offsets from the same base
		// every frame.
		this.skeletonBaseY = this.skeleton.localPosition.y;
		// The visual root is active only for the setup below and is deactivated at the end, so the
		// avatar stays hidden until SetVisible(true).
		this.scaleAgent.gameObject.SetActive(true);
		// The indexer returns null for a clip name the component lacks, so every name configured
		// below must exist on the body. Layers give priority: 0 for walk and idle, 3 for fire, aim
		// offset and injured, 4 for aim, reload and the looping attacks, 5 for emergency and
		// reload, and 10 for the take-down clips.
		this.body.GetComponent<Animation>()[this.walkingAnimName].wrapMode = WrapMode.Loop;
		this.body.GetComponent<Animation>()[this.walkingAnimName].layer = 0;
		this.body.GetComponent<Animation>()[this.attackFPAnimation].wrapMode = WrapMode.Loop;
		this.body.GetComponent<Animation>()[this.attackFPAnimation].speed = 1f;
		this.body.GetComponent<Animation>()[this.attackFPAnimation].layer = 4;
		this.body.GetComponent<Animation>()[this.attackFPAnimation].weight = 1f;
		// Limits the clip to the chest bone and its children, so the legs keep following the
		// layer-0 walk or idle.
		this.body.GetComponent<Animation>()[this.attackFPAnimation].AddMixingTransform(this.chestBone);
		this.body.GetComponent<Animation>()[this.attackAnimation02].wrapMode = WrapMode.Loop;
		this.body.GetComponent<Animation>()[this.attackAnimation02].speed = 2.2f;
		this.body.GetComponent<Animation>()[this.attackAnimation02].layer = 4;
		this.body.GetComponent<Animation>()[this.attackAnimation02].weight = 1f;
		this.body.GetComponent<Animation>()[this.attackAnimation02].AddMixingTransform(this.chestBone);
		this.body.GetComponent<Animation>()[this.idleAnimation].wrapMode = WrapMode.Once;
		this.body.GetComponent<Animation>()[this.idleAnimation].layer = 0;
		this.body.GetComponent<Animation>()[this.idleAnimation].weight = 1f;
		this.bIdle = false;
		this.body.GetComponent<Animation>()[this.aimAnimation].wrapMode = WrapMode.Once;
		this.body.GetComponent<Animation>()[this.aimAnimation].layer = 4;
		this.body.GetComponent<Animation>()[this.aimAnimation].weight = 1f;
		this.body.GetComponent<Animation>()[this.attackAnimation03].speed = 1f;
		this.body.GetComponent<Animation>()[this.attackAnimation03].wrapMode = WrapMode.Once;
		this.body.GetComponent<Animation>()[this.attackAnimation03].layer = 10;
		this.body.GetComponent<Animation>()[this.attackAnimation].speed = 1f;
		this.body.GetComponent<Animation>()[this.attackAnimation].wrapMode = WrapMode.Once;
		this.body.GetComponent<Animation>()[this.attackAnimation].layer = 10;
		this.body.GetComponent<Animation>()[this.useAnimation].wrapMode = WrapMode.Once;
		this.body.GetComponent<Animation>()[this.useAnimation].layer = 10;
		this.body.GetComponent<Animation>()[this.attackFPAnimationFast].wrapMode = WrapMode.Loop;
		this.body.GetComponent<Animation>()[this.attackFPAnimationFast].layer = 10;
		this.body.GetComponent<Animation>()[this.injuredAnimation].wrapMode = WrapMode.Loop;
		this.body.GetComponent<Animation>()[this.injuredAnimation].layer = 3;
		this.body.GetComponent<Animation>()[this.injuredAnimation].weight = 1f;
		this.body.GetComponent<Animation>()[this.injuredAnimation].AddMixingTransform(this.chestBone);
		this.body.GetComponent<Animation>()[this.injuredAnimation].AddMixingTransform(this.rightShoulder);
		this.body.GetComponent<Animation>()[this.injuredAnimation02].wrapMode = WrapMode.Loop;
		this.body.GetComponent<Animation>()[this.injuredAnimation02].layer = 3;
		this.body.GetComponent<Animation>()[this.injuredAnimation02].weight = 1f;
		this.body.GetComponent<Animation>()[this.injuredAnimation02].AddMixingTransform(this.chestBone);
		this.body.GetComponent<Animation>()[this.injuredAnimation02].AddMixingTransform(this.rightShoulder);
		this.bAiming = false;
		this.body.GetComponent<Animation>()[this.fireAnimation].wrapMode = WrapMode.Loop;
		this.body.GetComponent<Animation>()[this.fireAnimation].layer = 3;
		this.body.GetComponent<Animation>()[this.fireAnimation].weight = 1f;
		this.body.GetComponent<Animation>()[this.fireAnimation].AddMixingTransform(this.chestBone);
		// This reconfigures the same FireLayer state set just above, adding the chest as a mixing
		// bone again.
		this.body.GetComponent<Animation>()[this.reloadAttackAnimation].wrapMode = WrapMode.Loop;
		this.body.GetComponent<Animation>()[this.reloadAttackAnimation].layer = 3;
		this.body.GetComponent<Animation>()[this.reloadAttackAnimation].weight = 1f;
		this.body.GetComponent<Animation>()[this.reloadAttackAnimation].AddMixingTransform(this.chestBone);
		this.body.GetComponent<Animation>()[this.reloadAnimationNormal].wrapMode = WrapMode.Once;
		this.body.GetComponent<Animation>()[this.reloadAnimationNormal].layer = 4;
		this.body.GetComponent<Animation>()[this.reloadAnimationNormal].AddMixingTransform(this.chestBone);
		// The three reload variants play at four times normal speed, so Update returns early only
		// briefly while reloadAnimationNormal is enabled.
		this.body.GetComponent<Animation>()[this.reloadAnimationNormal].speed = 4f;
		this.body.GetComponent<Animation>()[this.reloadAnimationAim].wrapMode = WrapMode.Once;
		this.body.GetComponent<Animation>()[this.reloadAnimationAim].layer = 4;
		this.body.GetComponent<Animation>()[this.reloadAnimationAim].AddMixingTransform(this.chestBone);
		this.body.GetComponent<Animation>()[this.reloadAnimationAim].AddMixingTransform(this.rightShoulder);
		this.body.GetComponent<Animation>()[this.reloadAnimationAim].speed = 4f;
		this.body.GetComponent<Animation>()[this.reloadAnimationAimMove].wrapMode = WrapMode.Once;
		this.body.GetComponent<Animation>()[this.reloadAnimationAimMove].layer = 4;
		this.body.GetComponent<Animation>()[this.reloadAnimationAimMove].AddMixingTransform(this.chestBone);
		this.body.GetComponent<Animation>()[this.reloadAnimationAimMove].AddMixingTransform(this.rightShoulder);
		this.body.GetComponent<Animation>()[this.reloadAnimationAimMove].speed = 4f;
		this.body.GetComponent<Animation>()[this.emergencyAnimation].wrapMode = WrapMode.Once;
		this.body.GetComponent<Animation>()[this.emergencyAnimation].layer = 5;
		this.body.GetComponent<Animation>()[this.emergencyAnimation].speed = 0.7f;
		this.body.GetComponent<Animation>()[this.emergencyAnimation].AddMixingTransform(this.chestBone);
		this.body.GetComponent<Animation>()[this.emergencyAnimation].AddMixingTransform(this.rightShoulder);
		this.bReloadAnimation = false;
		this.body.GetComponent<Animation>()[this.reloadAnimation].wrapMode = WrapMode.Once;
		this.body.GetComponent<Animation>()[this.reloadAnimation].layer = 5;
		this.body.GetComponent<Animation>()[this.reloadAnimation].speed = 0.8f;
		this.body.GetComponent<Animation>()[this.reloadAnimation].AddMixingTransform(this.chestBone);
		this.body.GetComponent<Animation>()[this.reloadAnimation].AddMixingTransform(this.rightShoulder);
		this.body.GetComponent<Animation>()[this.aimOffsetAnimation].wrapMode = WrapMode.Loop;
		this.body.GetComponent<Animation>()[this.aimOffsetAnimation].layer = 3;
		this.body.GetComponent<Animation>()[this.aimOffsetAnimation].weight = 1f;
		this.body.GetComponent<Animation>()[this.aimOffsetAnimation].AddMixingTransform(this.chestBone);
		this.body.GetComponent<Animation>()[this.aimOffsetAnimation].AddMixingTransform(this.rightShoulder);
		this.bGun = false;
		this.SetWalkingSpeed(0.45f);
		if (this.entityAlive != null)
		{
			// Body-part meshes are optional; AttachCollider skips any that are null. Only the
			// Chest node gets the "Torso" tag, and every other part gets "Head".
			Transform headModel = this.body.Find("Head");
			Transform headModel2 = this.body.Find("Bip001 Head/HeadMedium");
			Transform headModel3 = this.body.Find("Bip001 Head/HeadLarge");
			Transform rightLegModel = this.body.Find("Bip001 Pelvis/Bip001 R Thigh/Bip001 R Calf/RightLeg");
			Transform leftLegModel = this.body.Find("Bip001 Pelvis/Bip001 L Thigh/Bip001 L Calf/LeftLeg");
			Transform leftUpperArm = this.body.Find("Bip001 Spine/Bip001 L Clavicle/LeftUpperArm");
			Transform leftForeArm = this.body.Find("Bip001 Spine/Bip001 L Clavicle/LeftUpperArm/LeftForeArm");
			Transform rightUpperArm = this.body.Find("Bip001 Spine/Bip001 R Clavicle/RightUpperArm");
			Transform rightForeArm = this.body.Find("Bip001 Spine/Bip001 R Clavicle/RightUpperArm/RightForeArm");
			Transform chestModel = this.body.Find("Bip001 Spine/Bip001 R Clavicle/LookAgent.001/Body.001");
			Transform chestModel2 = this.body.Find("Bip001 Spine1/Bip001 R Clavicle/LookAgent.001/Body.001");
			Transform chestModel3 = this.body.Find("Chest");
			this.AttachCollider(headModel, "Head");
			this.AttachCollider(headModel2, "Head");
			this.AttachCollider(headModel3, "Head");
			this.AttachCollider(rightLegModel, "Head");
			this.AttachCollider(leftLegModel, "Head");
			this.AttachCollider(leftUpperArm, "Head");
			this.AttachCollider(leftForeArm, "Head");
			this.AttachCollider(rightUpperArm, "Head");
			this.AttachCollider(rightForeArm, "Head");
			this.AttachCollider(chestModel, "Head");
			this.AttachCollider(chestModel2, "Head");
			this.AttachCollider(chestModel3, "Torso");
		}
		this.PlayItemInHandsAnim = false;
		// The renderer is looked up after the combine, so it is read from body in the state the
		// combine leaves it.
		SkinnedMeshCombiner.CombineMeshes(this.body);
		this.skinnedRenderer = this.body.GetComponent<SkinnedMeshRenderer>();
		this.scaleAgent.gameObject.SetActive(false);
	}

	/// <summary>
	/// Builds a collider from the skinned mesh's shared mesh, which is the bind pose and not the
	/// animated shape. It throws if the node has no SkinnedMeshRenderer, and Unity rejects a tag
	/// that is not defined in the project.
	/// </summary>
	private void AttachCollider(Transform model, string tag)
	{
		if (model == null)
		{
			return;
		}
		MeshCollider meshCollider = model.gameObject.AddComponent<MeshCollider>();
		meshCollider.sharedMesh = model.GetComponent<SkinnedMeshRenderer>().sharedMesh;
		model.gameObject.tag = tag;
	}

	protected void Update()
	{
		if (!this.bVisible)
		{
			return;
		}
		// Changes are detected by reference. When SetSkinTexture returns a copy, it is written
		// back to entityAlive.texture and also held in backTexture, so the next frame sees them
		// equal and does not copy again.
		if (this.entityAlive != null && this.entityAlive.texture != null && this.backTexture != this.entityAlive.texture)
		{
			this.backTexture = this.entityAlive.texture;
			this.entityAlive.texture = this.SetSkinTexture(this.backTexture, this.entityAlive.bCopySkinForEachInstance);
		}
		if (this.entityAlive != null && this.entityAlive.IsDead() && !this.bDeath)
		{
			this.bDeath = true;
			this.body.GetComponent<Animation>().Stop();
		}
		if (this.entityAlive != null && this.entityAlive.IsDead())
		{
			return;
		}
		float speedX = 0f;
		float speedZ = 0f;
		float moveSpeed = this.moveToAnim;
		if (this.entityAlive != null)
		{
			// Per-axis distance since the last tick, scaled by 6; for example, a 0.05 step in x
			// gives speedX 0.3.
			speedX = Mathf.Abs(this.entityAlive.position.x - this.entityAlive.lastTickPos[0].x) * 6f;
			speedZ = Mathf.Abs(this.entityAlive.position.z - this.entityAlive.lastTickPos[0].z) * 6f;
		}
		if (this.entityAlive != null)
		{
			// Local entities recompute speed only when an axis differs by more than 0.01 from the
			// last stored value. Otherwise moveSpeed keeps the earlier moveToAnim.
			if (!this.entityAlive.isEntityRemote)
			{
				if (Mathf.Abs(speedX - this.speedMyX) > 0.01f || Mathf.Abs(speedZ - this.speedMyZ) > 0.01f)
				{
					moveSpeed = Mathf.Sqrt(speedX * speedX + speedZ * speedZ);
					this.speedMyX = speedX;
					this.speedMyZ = speedZ;
					this.moveToAnim = moveSpeed;
				}
			}
			else if (speedX > this.speedMyX || speedZ > this.speedMyZ)
			{
				moveSpeed = Mathf.Sqrt(speedX * speedX + speedZ * speedZ);
				this.speedMyX = speedX;
				this.speedMyZ = speedZ;
				this.moveToAnim = moveSpeed;
			}
			else
			{
				// A remote speed of 1.0 decays to 0.9, then 0.81, and drops under the 0.01 idle
				// threshold after about 44 frames without movement.
				this.speedMyX *= 0.9f;
				this.speedMyZ *= 0.9f;
				this.moveToAnim *= 0.9f;
			}
		}
		// bIdle makes the idle clip start once on entering idle rather than every frame;
		// bAlwaysWalk keeps the walk running even at zero speed.
		if (this.entityAlive == null || (!this.bAlwaysWalk && moveSpeed <= 0.01f))
		{
			if (!this.bIdle)
			{
				this.bIdle = true;
				this.body.GetComponent<Animation>()[this.walkingAnimName].enabled = false;
				this.PlayAnimation(this.idleAnimation, false);
			}
			// Eases the bob back to the rest height at a rate of 2 * deltaTime instead of
			// snapping.
			this.bobOffsetY = Mathf.Lerp(this.bobOffsetY, 0f, 2f * Time.deltaTime);
		}
		else
		{
			this.bIdle = false;
			if (this.entityAlive != null && this.entityAlive.onGround)
			{
				// At walkPhase 0 the offset is 0.035, and at π it is −0.065; in the air the bob is
				// held at zero.
				this.bobOffsetY = (Mathf.Cos(this.walkPhase) - 0.3f) / 20f;
				this.walkPhase += moveSpeed * 0.1f;
			}
			else
			{
				this.bobOffsetY = 0f;
			}
			if (this.entityAlive != null && !this.entityAlive.MovementRunning)
			{
				if (!this.body.GetComponent<Animation>()[this.walkingAnimName].enabled)
				{
					this.LoopAnimation(this.walkingAnimName);
				}
				// Walk playback speed follows movement; for example, moveSpeed 1.25 plays the walk
				// at 1.0.
				this.body.GetComponent<Animation>()[this.walkingAnimName].speed = moveSpeed * 0.8f;
				if (this.walkTimeout <= 0f)
				{
					this.walkTimeout = 0.5f;
				}
			}
			else
			{
				if (!this.body.GetComponent<Animation>()[this.walkingAnimName].enabled)
				{
					this.LoopAnimation(this.walkingAnimName);
				}
				this.body.GetComponent<Animation>()[this.walkingAnimName].speed = moveSpeed * 0.8f;
				if (this.walkTimeout <= 0f)
				{
					this.walkTimeout = 0.5f;
				}
			}
		}
		if (this.entityAlive != null)
		{
			if (this.entityAlive.inventory.holdingItem != null)
			{
				if (this.entityAlive.inventory.holdingItem.CanHold())
				{
					this.PlayItemInHandsAnim = true;
					// While a reload or emergency clip plays, the rest of Update is skipped,
					// including the bob written at the end. reloadAnimationNormal blocks only when
					// no fire request is pending, so a new shot can still restart it.
					if ((this.body.GetComponent<Animation>()[this.reloadAnimationNormal].enabled && this.animationFireStart <= 0f) || (this.body.GetComponent<Animation>()[this.emergencyAnimation].enabled || this.body.GetComponent<Animation>()[this.reloadAnimation].enabled))
					{
						return;
					}
				}
			}
		}
		// Once the timer runs out, the wrap mode changes to Once so the looping clip finishes its
		// current cycle and stops by itself instead of being cut off.
		if (this.animationAttackStart > 0f)
		{
			this.animationAttackStart -= Time.deltaTime;
			if (!this.body.GetComponent<Animation>()[this.attackAnimation02].enabled)
			{
				this.body.GetComponent<Animation>()[this.attackAnimation02].wrapMode = WrapMode.Loop;
				this.LoopAnimation(this.attackAnimation02);
			}
		}
		else if (this.body.GetComponent<Animation>()[this.attackAnimation02].enabled)
		{
			this.body.GetComponent<Animation>()[this.attackAnimation02].wrapMode = WrapMode.Once;
		}
		if (this.entityAlive != null && this.entityAlive.inventory.holdingItem != null && this.entityAlive.inventory.holdingItem.CanHold())
		{
			if (this.animationUseStart > 0f)
			{
				this.animationUseStart -= Time.deltaTime;
				if (!this.body.GetComponent<Animation>()[this.attackFPAnimation].enabled)
				{
					this.body.GetComponent<Animation>()[this.attackFPAnimation].wrapMode = WrapMode.Loop;
					this.LoopAnimation(this.attackFPAnimation);
				}
			}
			else if (this.body.GetComponent<Animation>()[this.attackFPAnimation].enabled)
			{
				this.body.GetComponent<Animation>()[this.attackFPAnimation].wrapMode = WrapMode.Once;
			}
			// A pending fire request is consumed here and starts the aim-move or normal reload
			// clip. While reloadAnimationNormal runs, the early return above then holds later
			// frames.
			if (this.animationFireStart > 0f)
			{
				this.animationFireStart = 0f;
				if (this.bAiming)
				{
					this.LoopAnimation(this.reloadAnimationAimMove);
				}
				else
				{
					this.LoopAnimation(this.reloadAnimationNormal);
				}
			}
			// Gun poses are chosen only when neither the attack nor the use clip is playing. A
			// reload request starts reloadAnimation once it is not already playing and clears the
			// flag.
			if (!this.body.GetComponent<Animation>()[this.attackAnimation02].enabled)
			{
				if (!this.body.GetComponent<Animation>()[this.attackFPAnimation].enabled)
				{
					if (this.entityAlive.inventory != null && this.entityAlive.inventory.IsHoldingGun())
					{
						if (this.bReloadAnimation)
						{
							if (!this.body.GetComponent<Animation>()[this.reloadAnimation].enabled)
							{
								this.LoopAnimation(this.reloadAnimation);
								this.bReloadAnimation = false;
							}
						}
						else if (this.bAiming)
						{
							this.body.GetComponent<Animation>()[this.reloadAttackAnimation].enabled = false;
							if (!this.body.GetComponent<Animation>()[this.injuredAnimation02].enabled)
							{
								this.LoopAnimation(this.injuredAnimation02);
							}
						}
						else if (!this.body.GetComponent<Animation>()[this.reloadAttackAnimation].enabled)
						{
							if (this.body.GetComponent<Animation>()[this.injuredAnimation02].enabled)
							{
								this.PlayAnimation(this.idleAnimation, false);
							}
							this.body.GetComponent<Animation>()[this.injuredAnimation02].enabled = false;
							this.LoopAnimation(this.reloadAttackAnimation);
						}
					}
					else if (!this.body.GetComponent<Animation>()[this.fireAnimation].enabled)
					{
						// A holdable item that is not a gun stops every clip, snaps to idle and
						// then fades in FireLayer; this happens only while FireLayer is not yet
						// enabled.
						this.PlayAnimation(this.idleAnimation, true);
						this.LoopAnimation(this.fireAnimation);
					}
				}
			}
		}
		else if (this.bGun)
		{
			if (!this.body.GetComponent<Animation>()[this.aimOffsetAnimation].enabled)
			{
				this.LoopAnimation(this.aimOffsetAnimation);
			}
		}
		else
		{
			// Runs once after a held item is put away: every clip stops and idle plays, then any
			// aim offset left over is replaced by idle.
			if (this.PlayItemInHandsAnim)
			{
				this.PlayItemInHandsAnim = false;
				this.PlayAnimation(this.idleAnimation, true);
			}
			if (this.body.GetComponent<Animation>()[this.aimOffsetAnimation].enabled)
			{
				this.body.GetComponent<Animation>()[this.aimOffsetAnimation].enabled = false;
				this.LoopAnimation(this.idleAnimation);
			}
		}
		this.skeleton.localPosition = new Vector3(this.skeleton.localPosition.x, this.skeletonBaseY + this.bobOffsetY, this.skeleton.localPosition.z);
	}

	/// <summary>
	/// Runs after Unity samples the animation, so the rotations here override the clip pose for
	/// this frame.
	/// </summary>
	protected void LateUpdate()
	{
		if (this.entityAlive != null && this.entityAlive.IsDead())
		{
			return;
		}
		// When no camera sees the renderer, fixed local angles are written into the chest and,
		// while aiming a gun, into the right arm chain.
		if (this.skinnedRenderer != null && !this.skinnedRenderer.GetComponent<Renderer>().isVisible)
		{
			this.chestBone.localEulerAngles = new Vector3(0f, 0f, 180f);
			if (this.entityAlive != null && this.entityAlive.AimingGun)
			{
				this.leftShoulder.localEulerAngles = new Vector3(31.8f, 213.8f, 231.8f);
				this.rightArm.localEulerAngles = new Vector3(45.1f, 0f, 135.1f);
				this.rightArmPos.localEulerAngles = new Vector3(0f, 0f, 270f);
			}
		}
		// The pelvis is reset to a fixed base orientation each frame before pitching, so the
		// rotations do not build up. For a nick of 10, the pelvis turns −10 and the chest +10 plus
		// any recoil, and while aiming the right shoulder turns −10.
		this.pelvisBone.localEulerAngles = new Vector3(90f, 90f, 0f);
		this.pelvisBone.Rotate(0f, -this.currentNick, 0f);
		if (this.body.GetComponent<Animation>()[this.attackAnimation02].enabled || this.body.GetComponent<Animation>()[this.attackFPAnimation].enabled || (this.entityAlive != null && this.entityAlive.inventory.holdingItem != null && this.entityAlive.inventory.holdingItem.CanHold()) || this.bAiming)
		{
			this.chestBone.Rotate(this.currentNick + this.rightHandRotationOffset, 0f, 0f);
			if (this.bAiming)
			{
				this.rightShoulder.Rotate(-this.currentNick, 0f, 0f);
			}
		}
		// The recoil eases toward zero by 5 * deltaTime of its value each frame; at 60 fps, 12
		// becomes about 11.
		this.rightHandRotationOffset = Mathf.Lerp(this.rightHandRotationOffset, 0f, 5f * Time.deltaTime);
		if (this.entityAlive != null && this.entityAlive.inventory.IsHoldingGun())
		{
			// Runs after the bones are posed, so the muzzle particles follow the hand's final
			// position for this frame.
			this.entityAlive.inventory.GetHoldingGun().UpdateNozzleParticlesPosAndRot(this.entityAlive.inventory.holdingItemData.actionData[0]);
		}
	}

	/// <summary>
	/// Fades in with the Animation component's default fade time.
	/// </summary>
	private void CrossFade(string name, float t)
	{
		this.body.GetComponent<Animation>().CrossFade(name, t);
	}

	/// <summary>
	/// Fades in the clip with the default fade and play mode; whether it loops comes from the wrap
	/// mode set on the state, not from this call.
	/// </summary>
	private void LoopAnimation(string name)
	{
		this.LoopAnimation(name, false);
	}

	/// <summary>
	/// A zero fade snaps the clip in. With stopAll every other clip stops; otherwise only clips on
	/// the same layer stop.
	/// </summary>
	private void PlayAnimation(string name, bool stopAll)
	{
		this.body.GetComponent<Animation>().CrossFade(name, 0f, stopAll ? PlayMode.StopAll : PlayMode.StopSameLayer);
	}

	private void LoopAnimation(string name, bool stopSameLayer)
	{
		this.body.GetComponent<Animation>().CrossFade(name);
	}

	/// <summary>
	/// Returns the texture now in use. With copying, the previous owned copy is destroyed unless it
	/// is the texture being passed in. A new texture of the same size receives the pixels, uses
	/// point filtering and is uploaded by Apply. Without copying, the caller's texture is used as
	/// is and is not destroyed here.
	/// </summary>
	public Texture2D SetSkinTexture(Texture2D _newTexture, bool _bMakeACopy)
	{
		if (_bMakeACopy)
		{
			if (this.ownedSkinCopy != null && this.ownedSkinCopy != _newTexture)
			{
				Destroy(this.ownedSkinCopy);
			}
			this.backTexture = new Texture2D(_newTexture.width, _newTexture.height);
			this.ownedSkinCopy = this.backTexture;
			this.backTexture.SetPixels(_newTexture.GetPixels());
			this.backTexture.filterMode = FilterMode.Point;
			this.backTexture.Apply();
		}
		else
		{
			this.backTexture = _newTexture;
		}
		this.ApplyTextureToAvatar();
		return this.backTexture;
	}

	/// <summary>
	/// Reading Renderer.material gives this renderer its own material instance, so the skin change
	/// does not reach other avatars sharing the material.
	/// </summary>
	private void ApplyTextureToAvatar()
	{
		if (this.skinnedRenderer != null)
		{
			if (this.skinnedRenderer.GetComponent<Renderer>() != null)
			{
				if (this.skinnedRenderer.GetComponent<Renderer>().material != null)
				{
					this.skinnedRenderer.GetComponent<Renderer>().material.mainTexture = this.backTexture;
				}
			}
		}
	}

	public bool IsAnimationAttackPlaying()
	{
		return this.animationAttackStart > 0f;
	}

	/// <summary>
	/// Each call resets the window to 0.2 seconds rather than adding to it, so repeated attacks
	/// keep the loop alive.
	/// </summary>
	public void StartAnimationAttack()
	{
		this.animationAttackStart = 0.2f;
	}

	public bool IsAnimationUsePlaying()
	{
		return this.animationUseStart > 0f;
	}

	public void StartAnimationUse()
	{
		this.animationUseStart = 0.2f;
	}

	/// <summary>
	/// Special attacks, raging and harvesting have no clips in this controller: the checks report
	/// false and the start calls do nothing.
	/// </summary>
	public bool IsAnimationSpecialAttackPlaying()
	{
		return false;
	}

	public void StartAnimationSpecialAttack()
	{
	}

	public virtual bool IsAnimationSpecialAttack2Playing()
	{
		return false;
	}

	public virtual void StartAnimationSpecialAttack2()
	{
	}

	public bool IsAnimationRagingPlaying()
	{
		return false;
	}

	public void StartAnimationRaging()
	{
	}

	public bool IsAnimationHarvestingPlaying()
	{
		return false;
	}

	public void StartAnimationHarvesting()
	{
	}

	/// <summary>
	/// On an unaimed shot the recoil grows by 6 up to 12; three rapid shots give 6, 12, 12.
	/// </summary>
	public void StartAnimationFiring()
	{
		this.animationFireStart = 0.2f;
		if (this.entityAlive != null && !this.entityAlive.AimingGun)
		{
			this.rightHandRotationOffset = Mathf.Min(12f, this.rightHandRotationOffset + 6f);
		}
	}

	public void SetAnimationClimbing(bool _b)
	{
	}

	public Texture2D GetTexture()
	{
		return this.backTexture;
	}

	public void SetAlive()
	{
		this.bDeath = false;
	}

	public void SetWalkingSpeed(float _f)
	{
	}

	/// <summary>
	/// Only the pitch is kept; the yaw is ignored.
	/// </summary>
	public void SetHeadAngles(float _nick, float _yaw)
	{
		this.currentNick = _nick;
	}

	public void SetArmsAngles(float _rightArmAngle, float _leftArmAngle)
	{
	}

	public void SetCrouching(bool _bEnable)
	{
	}

	public void SetAiming(bool _bEnable)
	{
		this.bAiming = _bEnable;
	}

	/// <summary>
	/// Setting parent keeps the item's world pose, so it moves with the hand only from now on and
	/// keeps its current offset.
	/// </summary>
	public void SetInRightHand(Transform _transform)
	{
		if (_transform != null)
		{
			_transform.parent = this.rightArmPos;
		}
	}

	/// <summary>
	/// It compares both the flag and the root's actual active state, so it resyncs if they
	/// disagree. RequireReceiver makes Unity log an error when no component on this GameObject
	/// handles OnAvatarVisible.
	/// </summary>
	public void SetVisible(bool _b)
	{
		if (_b != this.bVisible || _b != this.scaleAgent.gameObject.activeSelf)
		{
			this.bVisible = _b;
			this.scaleAgent.gameObject.SetActive(_b);
			if (_b)
			{
				base.SendMessage("OnAvatarVisible", SendMessageOptions.RequireReceiver);
				this.PlayAnimation(this.idleAnimation, true);
			}
		}
	}

	public void SetAlwaysWalk(bool _b)
	{
		this.bAlwaysWalk = _b;
	}

	/// <summary>
	/// The new clip is set to loop on layer 0; the previously named walk clip is left as it is, and
	/// a name missing from the component throws.
	/// </summary>
	public void SetWalkingAnim(string _animName)
	{
		if (!this.walkingAnimName.Equals(_animName))
		{
			this.walkingAnimName = _animName;
			this.body.GetComponent<Animation>()[this.walkingAnimName].wrapMode = WrapMode.Loop;
			this.body.GetComponent<Animation>()[this.walkingAnimName].layer = 0;
		}
	}

	/// <summary>
	/// Only the exact name "AimOffset" turns on the gun pose used by Update; any other name turns
	/// it off, and a null name throws.
	/// </summary>
	public void SetAttackAnim(string _animName)
	{
		this.bGun = (_animName.Equals(this.aimOffsetAnimation));
	}

	public Transform GetActiveModelRoot()
	{
		return this.body;
	}

	/// <summary>
	/// The request is used by Update only while a gun is held and no attack or use clip is playing.
	/// </summary>
	public void StartAnimationReloading()
	{
		this.bReloadAnimation = true;
	}

	/// <summary>
	/// Hit, jump and death calls have no effect here; on death, Update stops all clips once when
	/// the entity reports dead.
	/// </summary>
	public void StartAnimationHit(EnumBodyPartHit _bodyPart, int _dir, int _hitDamage, bool _criticalHit, int _movementState, float random)
	{
	}

	public bool IsAnimationHitRunning()
	{
		return false;
	}

	public void StartAnimationJumping()
	{
	}

	public void StartDeathAnimation(EnumBodyPartHit _bodyPart, int _movementState, float random)
	{
	}

	public void SwitchModelAndView(string _modelName, bool _bFPV, bool _bMale)
	{
	}

	public void SetFPV(bool _fpv)
	{
	}

	/// <summary>
	/// Returns null; items reach the hand only through SetInRightHand.
	/// </summary>
	public Transform GetFirstPersonCameraTransform()
	{
		return null;
	}

	public Transform GetRightHandTransform()
	{
		return null;
	}

	public void SetRagdollEnabled(bool _b)
	{
	}

	public void SetLookPosition(Vector3 _pos)
	{
	}

	public void SetDrunk(float _numBeers)
	{
	}

	public virtual void SetMinibikeAnimation(string _anim, float _amount)
	{
	}

	public virtual void SetMinibikeAnimation(string _anim, bool _isPlaying)
	{
	}

	/// <summary>
	/// Limb loss, crippling, crawling, stun, eating, revive and stance changes have no visual
	/// effect on this rig.
	/// </summary>
	public void RemoveLimb(EnumBodyPartHit _bodyPart, bool restoreState)
	{
	}

	public void CrippleLimb(EnumBodyPartHit _bodyPart, bool restoreState)
	{
	}

	public void TurnIntoCrawler(bool restoreState)
	{
	}

	public void BeginStun(EnumEntityStunType stun, EnumBodyPartHit _bodyPart, bool _criticalHit, float random)
	{
	}

	public void EndStun()
	{
	}

	public void StartEating()
	{
	}

	public void StopEating()
	{
	}

	public void PlayPlayerFPRevive()
	{
	}

	public void SetArchetypeStance(Archetype.StanceTypes stance)
	{
	}
}
