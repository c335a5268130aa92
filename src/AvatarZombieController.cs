/*
 * Drives a zombie's Unity Animator on top of the biped controller. assignStates builds sets of
 * animator state hashes. LateUpdate then checks the current states of layers 0, 1 and 3, as
 * captured by updateLayerStateInfo, against those sets to clear one-shot parameters such as
 * IdleType, Hit and IsFeigningDeath once the matching animation has been reached. Start methods
 * raise Animator parameters and arm countdowns: Update runs the seconds timers, and LateUpdate
 * runs the frame tick counters that lower the special-attack and rage bools again. A head look-at
 * weight eases toward a target set by SetLookPosition and is applied in OnAnimatorIK, which a
 * child component calls once Start has registered this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class AvatarZombieController : AvatarBipedController, IOnAnimatorIKCallback
{
    /// <summary>
    /// Hashes of states in which LateUpdate resets a pending IdleType to 0. They are checked
    /// against the override layer (1) and the full-body overlay layer (3).
    /// </summary>
    private HashSet<int> allowLookWhenInState;

    /// <summary>
    /// Base-layer state hashes in which LateUpdate clears IsFeigningDeath, once layer 0 is not in a
    /// transition.
    /// </summary>
    private HashSet<int> fullBodyStates;

    /// <summary>
    /// State hashes that IsAnimationHitRunning counts as a running hit reaction, on layers 1 and 3
    /// and the additive layer. The field is protected, so subclasses can read or replace it.
    /// </summary>
    protected HashSet<int> hitStates;

    private int attackTransitionNameHash;

    /// <summary>
    /// State info of animator layer 1, refreshed by updateLayerStateInfo and read by LateUpdate and
    /// IsAnimationHitRunning.
    /// </summary>
    protected AnimatorStateInfo currentOverrideLayer;

    /// <summary>
    /// State info of animator layer 3, refreshed together with layer 1.
    /// </summary>
    protected AnimatorStateInfo currentFullBodyOverlayLayer;

    protected AnimatorStateInfo currentAdditiveLayer;

    /// <summary>
    /// Look-at weight passed to SetLookAtWeight on each IK pass. LateUpdate eases it toward
    /// targetWeightAnimLookAt and forces it to 0 while the look is blocked.
    /// </summary>
    private float currentWeightAnimLookAt;

    /// <summary>
    /// Only ever 0 or 1, as set by SetLookPosition. It also decides whether OnAnimatorIK sets a
    /// look position at all.
    /// </summary>
    private float targetWeightAnimLookAt;

    /// <summary>
    /// World point for the head to look at. Vector3.zero means no target, and OnAnimatorIK then
    /// skips SetLookAtPosition.
    /// </summary>
    private Vector3 lookPos = Vector3.zero;

    /// <summary>
    /// Set by StartAnimationHit and cleared only when LateUpdate sees the hit animation running.
    /// While it is true, the look-at weight is held at 0.
    /// </summary>
    protected bool bBlockLookPosition;

    /// <summary>
    /// Seconds left in the special attack window. It is set to AnimationPlayTime on start and
    /// counted down in Update, and IsAnimationSpecialAttackPlaying reports true while it is above
    /// 0.
    /// </summary>
    protected float timeSpecialAttackPlaying;

    /// <summary>
    /// Seconds left in the second special attack window, handled the same way.
    /// </summary>
    protected float timeSpecialAttack2Playing;

    /// <summary>
    /// Seconds left in the rage window, handled the same way.
    /// </summary>
    protected float timeRagePlaying;

    /// <summary>
    /// LateUpdate passes left before the matching bool is lowered. Each start method sets its
    /// counter to 3.
    /// </summary>
    protected int specialAttackTicks;
    protected int specialAttack2Ticks;
    protected int ragingTicks;

    /// <summary>
    /// Registers this controller as Callback on the first OnAnimatorIKForwardCall found by
    /// GetComponentInChildren, which also searches this object itself. If none is found, nothing is
    /// registered.
    /// </summary>
    protected void Start()
    {
        OnAnimatorIKForwardCall componentInChildren = transform.GetComponentInChildren<OnAnimatorIKForwardCall>();

        if (componentInChildren != null)
        {
            componentInChildren.Callback = this;
        }
    }

    /// <summary>
    /// Hashes each state name once, so the per-frame checks are plain set lookups against
    /// AnimatorStateInfo.nameHash. This override does not call base.assignStates, so deathStates
    /// ends up as only what is built here.
    /// </summary>
    protected override void assignStates()
    {
        // Some names also appear in other sets. For example, ZombieGetUp is in both this set and
        // fullBodyStates, so one state can trigger both resets.
        allowLookWhenInState = new HashSet<int>
        {
            Animator.StringToHash("ZombieLocomotion"),
            Animator.StringToHash("ZombieCrawling"),
            Animator.StringToHash("ZombieIdle"),
            Animator.StringToHash("ZombieCryingWolf"),
            Animator.StringToHash("ZombieDeath"),
            Animator.StringToHash("ZombieGetUp"),
            Animator.StringToHash("ZombieTrapped"),
            Animator.StringToHash("ZombieFixToes"),
            Animator.StringToHash("ZombieChewing"),
            Animator.StringToHash("ZombieEatBody"),
            Animator.StringToHash("ZombieFiringTrack"),
            Animator.StringToHash("Zombie_PistolAim"),
            Animator.StringToHash("ZombieEating"),
            Animator.StringToHash("Zombie_Attack_PistolSight"),
            Animator.StringToHash("ZMale_PullOutPlank_AD"),
            Animator.StringToHash("ZMale_AttackPlank_AD"),
            Animator.StringToHash("ZMale_RetractPlank_AD"),
            Animator.StringToHash("Zombie_AttackWeaponPanicPistol"),
            Animator.StringToHash("Zombie_StrafeLeftWeapon"),
            Animator.StringToHash("Zombie_StrafeRightWeapon"),
            Animator.StringToHash("Zombie_PanicPistol"),
            Animator.StringToHash("Zombie_Left45_Pistol"),
            Animator.StringToHash("Zombie_Left90_Pistol"),
            Animator.StringToHash("Zombie_Right45_Pistol"),
            Animator.StringToHash("Zombie_Right90_Pistol"),
            Animator.StringToHash("Zombie_AttackWeapon"),
            Animator.StringToHash("ZombieBash"),
            Animator.StringToHash("ZombieBite"),
            Animator.StringToHash("ZombieKill"),
            Animator.StringToHash("ZombieFreak"),
            Animator.StringToHash("ZombieKick")
        };

        fullBodyStates = new HashSet<int>
        {
            Animator.StringToHash("ZombieGetUp"),
            Animator.StringToHash("ZombieClimbVCrawl"),
            Animator.StringToHash("ZombieHit_Common")
        };

        // The three ASPHYX strafe and walk names at the end are already listed above; a HashSet
        // keeps one copy, so the repeats add nothing.
        hitStates = new HashSet<int>
        {
            Animator.StringToHash("ZombieLocomotion"),
            Animator.StringToHash("ZombieChewing"),
            Animator.StringToHash("ZombieEating"),
            Animator.StringToHash("ZombieFiringTrack"),
            Animator.StringToHash("Zombie_DualWield_Firing"),
            Animator.StringToHash("Zombie_Firing"),
            Animator.StringToHash("ZombieDeath"),
            Animator.StringToHash("ZombieCryingWolf"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Flee"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Idle"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Run"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_RunStop_Delayed"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_RunStop_Immediate"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_RunStop_Torso"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Strafe_Left"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Strafe_Right"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Walk"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Idle_PistolSight"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Burn_Flee"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Burn_Idle"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Burn_Run"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Burn_Start"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Burn_Strafe_Left"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Burn_Strafe_Right"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Burn_Walk"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Fixtoes"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Stuck_Crawling"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Stuck_Idle"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Stuck_Trapped"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Stuck_Trapped_Idle"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_WakeUp"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_WalkStart"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_PanicPistol"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_StrafePistolLeft"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_StrafePistolRight"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_PistolPanic"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_45Left"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_90Left"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_45Right"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_90Right"),
            Animator.StringToHash("Zomb_Fem_CutMaleHips_Anim.Zombie_Hit_OnKnee"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_Headless_Crawling"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_Headless_Idle"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_Headless_PistolPanic"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_Headless_PistolRunStart"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_Headless_PistolSight"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_Headless_Run"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_Headless_Run_Pistol"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_Headless_Stop"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_Headless_WakeUp"),
            Animator.StringToHash("Zombie_BODBRAKE_Fireman_Idle"),
            Animator.StringToHash("Zombie_BODBRAKE_Fireman_Run"),
            Animator.StringToHash("Zombie_BODBRAKE_Fireman_MeleeSight"),
            Animator.StringToHash("Zombie_BODBRAKE_Fireman_Walk"),
            Animator.StringToHash("Zombie_BODBRAKE_Fireman_WalkStart"),
            Animator.StringToHash("Zombie_BODBRAKE_Fireman_UseSword"),
            Animator.StringToHash("Zombie_BODBRAKE_Nurse_Idle"),
            Animator.StringToHash("Zombie_BODBRAKE_Nurse_Run"),
            Animator.StringToHash("Zombie_BODBRAKE_Nurse_Walk_Start"),
            Animator.StringToHash("Zombie_BODBRAKE_Nurse_FightingIdle"),
            Animator.StringToHash("Zombie_BODBRAKE_Nurse_MeleeWeaponStrafeL"),
            Animator.StringToHash("Zombie_BODBRAKE_Nurse_MeleeWeaponStrafeR"),
            Animator.StringToHash("Zombie_BODBRAKE_Nurse_PanicPistolSight"),
            Animator.StringToHash("Zombie_BODBRAKE_Nurse_FightingWalk_PistolPanic"),
            Animator.StringToHash("Zombie_BODBRAKE_Nurse_FightingWalkL_PistolPanic"),
            Animator.StringToHash("Zombie_BODBRAKE_Nurse_FightingWalkL_PistolPanicStart"),
            Animator.StringToHash("Zombie_BODBRAKE_Nurse_FightingWalkR_PistolPanic"),
            Animator.StringToHash("Zombie_BODBRAKE_Nurse_FightingWalkR_PistolPanicStart"),
            Animator.StringToHash("Zombie_BODBRAKE_Nurse_WalkStart_PistolPanic"),
            Animator.StringToHash("Zombie_BODBRAKE_Nurse_Fire_Started"),
            Animator.StringToHash("Zombie_BODBRAKE_Nurse_Fire_Loop"),
            Animator.StringToHash("Zombie_BODBRAKE_Nurse_Reload_Pistol_Method1"),
            Animator.StringToHash("Zombie_BODBRAKE_Nurse_Reload_Pistol_Method2"),
            Animator.StringToHash("Zombie_BODBRAKE_Nurse_Use_Generator"),
            Animator.StringToHash("Zombie_BODBRAKE_Boss_Idle"),
            Animator.StringToHash("Zombie_BODBRAKE_Boss_Run"),
            Animator.StringToHash("Zombie_BODBRAKE_Boss_Walk_Start"),
            Animator.StringToHash("Zombie_BODBRAKE_Boss_MeleeWeaponStrafeL"),
            Animator.StringToHash("Zombie_BODBRAKE_Boss_MeleeWeaponStrafeR"),
            Animator.StringToHash("Zombie_BODBRAKE_Boss_PanicPistolSight"),
            Animator.StringToHash("Zombie_BODBRAKE_Boss_PanicPistolWalk"),
            Animator.StringToHash("Zombie_BODBRAKE_Boss_PanicPistolWalkLeft"),
            Animator.StringToHash("Zombie_BODBRAKE_Boss_PanicPistolWalkLeftStart"),
            Animator.StringToHash("Zombie_BODBRAKE_Boss_PanicPistolWalkRight"),
            Animator.StringToHash("Zombie_BODBRAKE_Boss_PanicPistolWalkRightStart"),
            Animator.StringToHash("Zombie_BODBRAKE_Boss_WalkStart_Pistol"),
            Animator.StringToHash("Zombie_BODBRAKE_Boss_FiringPistol_Start"),
            Animator.StringToHash("Zombie_BODBRAKE_Boss_FiringPistol_Loop"),
            Animator.StringToHash("Zombie_BODBRAKE_Boss_Reload_Pistol_Method1"),
            Animator.StringToHash("Zombie_BODBRAKE_Boss_Reload_Pistol_Method2"),
            Animator.StringToHash("Zombie_BODBRAKE_Boss_UseGenerator"),
            Animator.StringToHash("Zombie_BODBRAKE_Nuker_Idle"),
            Animator.StringToHash("Zombie_BODBRAKE_Nuker_Run"),
            Animator.StringToHash("Zombie_BODBRAKE_Nuker_WalkStart"),
            Animator.StringToHash("Zombie_BODBRAKE_Nuker_Stoof_Idle"),
            Animator.StringToHash("Zombie_BODBRAKE_Nuker_Stoof_MeleeWeaponStrafeL"),
            Animator.StringToHash("Zombie_BODBRAKE_Nuker_Stoof_MeleeWeaponStrafeR"),
            Animator.StringToHash("Zombie_BODBRAKE_Nuker_Stoof_Walk"),
            Animator.StringToHash("Zombie_BODBRAKE_Nuker_Minigun_FiringIdle"),
            Animator.StringToHash("Zombie_BODBRAKE_Nuker_Minigun_PanicIdle"),
            Animator.StringToHash("Zombie_BODBRAKE_Nuker_PanicWalk"),
            Animator.StringToHash("Zombie_BODBRAKE_Nuker_Use_Generator"),
            Animator.StringToHash("Zombie_BODBRAKE_Arelius_Idle"),
            Animator.StringToHash("Zombie_BODBRAKE_Arelius_Run"),
            Animator.StringToHash("Zombie_BODBRAKE_Arelius_WalkStart"),
            Animator.StringToHash("Zombie_BODBRAKE_Arelius_Idle_PistolSight"),
            Animator.StringToHash("Zombie_BODBRAKE_Arelius_Idle_PistolPanic"),
            Animator.StringToHash("Zombie_BODBRAKE_Arelius_Run_PistolPanic"),
            Animator.StringToHash("Zombie_BODBRAKE_Arelius_PistolWalkStart"),
            Animator.StringToHash("Zombie_BODBRAKE_Arelius_Melee_AttackChainsaw"),
            Animator.StringToHash("Zombie_BODBRAKE_Arelius_Melee_IdleChainsaw"),
            Animator.StringToHash("Zombie_BODBRAKE_Arelius_Melee_RunningChainsaw"),
            Animator.StringToHash("Zombie_BODBRAKE_Arelius_Melee_ChainsawWalkStart"),
            Animator.StringToHash("Zombie_BODBRAKE_Arelius_Melee_WalkingChainsaw"),
            Animator.StringToHash("Zombie_BODBRAKE_Arelius_Minigun_PanicIdle"),
            Animator.StringToHash("Zombie_BODBRAKE_Arelius_Minigun_FiringIdle"),
            Animator.StringToHash("Zombie_BODBRAKE_Arelius_Interrogate_Head_Compress"),
            Animator.StringToHash("Zombie_BODBRAKE_Arelius_Interrogate_Head_Crush"),
            Animator.StringToHash("Zombie_BODBRAKE_Arelius_Interrogate_Head_EyeOut"),
            Animator.StringToHash("Zombie_BODBRAKE_Arelius_Interrogate_Head_EyeOut_Loop"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Strafe_Left"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Strafe_Right"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Walk")
        };

        // deathStates is declared by the base class. ZombieClimbVCrawl is in both this set and
        // fullBodyStates.
        deathStates = new HashSet<int>
        {
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Die"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Death_Hit_Headshot"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Death_Hit_Meaty_Left_Arm"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Death_Hit_Meaty_Right_Arm"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Death_Hits_Da_Head"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Death_Shot_In_Da_Heart_FacingAway"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_ASPHYX_Death_Shot_In_Da_Heart_FacingTo"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_Headless_Die"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_Headless_Death_Left"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_Headless_Death_Right"),
            Animator.StringToHash("Zombie_BODBRAKE_Female_Headless_Death_Aiming"),
            Animator.StringToHash("Zombie_BODBRAKE_Male_Hips_Die"),
            Animator.StringToHash("Zombie_BODBRAKE_Male_Hips_Death_Left"),
            Animator.StringToHash("Zombie_BODBRAKE_Male_Hips_Death_Right"),
            Animator.StringToHash("Zombie_BODBRAKE_Male_Hips_Death_Aiming"),
            Animator.StringToHash("Zombie_BODBRAKE_Fireman_Die"),
            Animator.StringToHash("Zombie_BODBRAKE_Fireman_Death_Left"),
            Animator.StringToHash("Zombie_BODBRAKE_Fireman_Death_Right"),
            Animator.StringToHash("Zombie_BODBRAKE_Fireman_Death_Aiming"),
            Animator.StringToHash("Zombie_BODBRAKE_Nurse_Death_Die"),
            Animator.StringToHash("Zombie_BODBRAKE_Nurse_Death_Hit_Headshot"),
            Animator.StringToHash("Zombie_BODBRAKE_Nurse_Death_Hit_Right_Arm"),
            Animator.StringToHash("Zombie_BODBRAKE_Nurse_Death_Hit_Left_Arm"),
            Animator.StringToHash("Zombie_BODBRAKE_Nurse_Death_Hits_Da_Head"),
            Animator.StringToHash("Zombie_BODBRAKE_Nurse_Death_Shot_In_Da_Heart_FacingAway"),
            Animator.StringToHash("Zombie_BODBRAKE_Nurse_Death_Shot_In_Da_Heart_FacingTo"),
            Animator.StringToHash("Zombie_BODBRAKE_Boss_Death_Die"),
            Animator.StringToHash("Zombie_BODBRAKE_Boss_Death_Left"),
            Animator.StringToHash("Zombie_BODBRAKE_Boss_Death_Right"),
            Animator.StringToHash("Zombie_BODBRAKE_Boss_Death_Aiming"),
            Animator.StringToHash("Zombie_BODBRAKE_Nuker_Death_Die"),
            Animator.StringToHash("Zombie_BODBRAKE_Nuker_Death_Left"),
            Animator.StringToHash("Zombie_BODBRAKE_Nuker_Death_Right"),
            Animator.StringToHash("Zombie_BODBRAKE_Nuker_Death_Aiming"),
            Animator.StringToHash("Zombie_BODBRAKE_Arelius_Death_Die"),
            Animator.StringToHash("Zombie_BODBRAKE_Arelius_Death_Left"),
            Animator.StringToHash("Zombie_BODBRAKE_Arelius_Death_Right"),
            Animator.StringToHash("Zombie_BODBRAKE_Arelius_Death_Aiming"),
            Animator.StringToHash("Zombie_BODBRAKE_Fem_Death_Die"),
            Animator.StringToHash("Zombie_BODBRAKE_Fem_Death_02_Left"),
            Animator.StringToHash("Zombie_BODBRAKE_Fem_Death_02_Right"),
            Animator.StringToHash("Zombie_BODBRAKE_Fem_Death_02_Aiming"),
            Animator.StringToHash("Zombie_Death_Cop"),
            Animator.StringToHash("Zombie_Death_Left"),
            Animator.StringToHash("Zombie_Death_Right"),
            Animator.StringToHash("Zombie_Death_Aiming"),
            Animator.StringToHash("Zombie_FatDeath_Die"),
            Animator.StringToHash("Zombie_RagdollDeath"),
            Animator.StringToHash("Zombie_Death_In_Box"),
            Animator.StringToHash("Zombie_Death_UnderCar"),
            Animator.StringToHash("Zombie_Death_Exploded"),
            Animator.StringToHash("Zombie_Boss_Death_Exploded"),
            Animator.StringToHash("ZombieBurn_Stump"),
            Animator.StringToHash("ZombieClimbVCrawl"),
            Animator.StringToHash("ZombieBurn_Base")
        };
    }

    /// <summary>
    /// Layers 1 and 3 run at full weight and layer 2 is silenced. Layer 2 is also the one layer
    /// that updateLayerStateInfo does not sample.
    /// </summary>
    protected override void setLayerWeights()
    {
        anim.SetLayerWeight(1, 1f);
        anim.SetLayerWeight(2, 0f);
        anim.SetLayerWeight(3, 1f);
    }

    /// <summary>
    /// The layer indices read here must match the ones weighted in setLayerWeights, since
    /// LateUpdate and IsAnimationHitRunning test these snapshots.
    /// </summary>
    protected override void updateLayerStateInfo()
    {
        currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
        currentOverrideLayer = anim.GetCurrentAnimatorStateInfo(1);
        currentFullBodyOverlayLayer = anim.GetCurrentAnimatorStateInfo(3);
    }

    /// <summary>
    /// Runs after base.LateUpdate. It first clears parameters whose animations have been reached,
    /// then advances the look-at weight and the tick counters.
    /// </summary>
    protected override void LateUpdate()
    {
        base.LateUpdate();

        // Nothing below runs while the biped is inactive or the animator is off. Tick counters and
        // the look-at weight freeze then, unlike the seconds timers in Update.
        if (!bipedTransform.gameObject.activeInHierarchy)
        {
            return;
        }

        if (!anim.enabled)
        {
            return;
        }

        // StartAnimationAttack sets IdleType to 1 or 2. It is cleared only outside a layer-0
        // transition and once layer 1 or 3 is in an allowed state; for example, IdleType 2 with
        // layer 1 in ZombieBite goes back to 0.
        if (!anim.IsInTransition(0))
        {
            if (anim.GetInteger("IdleType") != 0)
            {
                if (allowLookWhenInState.Contains(currentOverrideLayer.nameHash) || allowLookWhenInState.Contains(currentFullBodyOverlayLayer.nameHash))
                {
                    anim.SetInteger("IdleType", 0);
                }
            }
        }

        // Reaching a state such as ZombieGetUp on the base layer ends feigned death. The
        // transition check defers the reset until layer 0 has left its transition.
        if (fullBodyStates.Contains(currentBaseState.nameHash))
        {
            if (!anim.IsInTransition(0))
            {
                anim.SetBool("IsFeigningDeath", false);
            }
        }

        // Hit stays set until a hit state shows on layer 1, layer 3 or the additive layer. Only
        // then are Hit and Hit_Crouch reset, and this branch is the only place bBlockLookPosition
        // is cleared.
        if (!anim.IsInTransition(0))
        {
            if (anim.GetInteger("Hit") != 0 && IsAnimationHitRunning())
            {
                anim.SetInteger("Hit", 0);
                anim.SetBool("Hit_Crouch", false);
                bBlockLookPosition = false;
            }
        }

        // Frame-rate-dependent easing that moves the weight by the fraction Time.deltaTime of the
        // remaining gap. At 0.02 s per frame, going from 0 toward 1 gives 0.02, then 0.0396, and
        // about 0.64 after one second; Lerp clamps t, so a frame longer than 1 s jumps straight to
        // the target.
        currentWeightAnimLookAt = Mathf.Lerp(currentWeightAnimLookAt, targetWeightAnimLookAt, Time.deltaTime);

        // Zeroing after the lerp means a released look eases in again from 0 rather than resuming
        // where it stopped.
        if (bBlockLookPosition || !isAllowLookPosition())
        {
            currentWeightAnimLookAt = 0f;
        }

        // A counter ticks only while its bool is true. Starting at 3, it goes 2, 1, 0, so the bool
        // is lowered on the third LateUpdate after it was raised; the same pattern follows for
        // SpecialAttack2 and Raging.
        if (anim.GetBool("SpecialAttack1"))
        {
            if (--specialAttackTicks <= 0)
            {
                anim.SetBool("SpecialAttack1", false);
            }
        }

        if (anim.GetBool("SpecialAttack2"))
        {
            if (--specialAttack2Ticks <= 0)
            {
                anim.SetBool("SpecialAttack2", false);
            }
        }

        if (anim.GetBool("Raging"))
        {
            if (--ragingTicks <= 0)
            {
                anim.SetBool("Raging", false);
            }
        }
    }

    /// <summary>
    /// Blocks the look-at until LateUpdate sees the hit animation begin.
    /// </summary>
    public override void StartAnimationHit(EnumBodyPartHit _bodyPart, int _dir, int _hitDamage, bool _criticalHit, int _movementState, float random)
    {
        base.StartAnimationHit(_bodyPart, _dir, _hitDamage, _criticalHit, _movementState, random);
        bBlockLookPosition = true;
    }

    /// <summary>
    /// Hook for subclasses to suppress look-at. Returning false makes LateUpdate zero the weight
    /// every frame.
    /// </summary>
    protected virtual bool isAllowLookPosition()
    {
        return true;
    }

    /// <summary>
    /// LateUpdate uses this as its signal that the Hit parameter has been taken up by the animator.
    /// </summary>
    public override bool IsAnimationHitRunning()
    {
        return hitStates.Contains(currentOverrideLayer.nameHash) || hitStates.Contains(currentFullBodyOverlayLayer.nameHash) || hitStates.Contains(currentAdditiveLayer.nameHash);
    }

    /// <summary>
    /// After the base handling, picks IdleType 1 or 2, since Random.Range with int arguments
    /// excludes the upper bound 3. It is skipped while the biped is inactive, and LateUpdate resets
    /// it once an allowed state plays.
    /// </summary>
    public override void StartAnimationAttack()
    {
        base.StartAnimationAttack();

        if (!bipedTransform.gameObject.activeInHierarchy)
        {
            return;
        }

        anim.SetInteger("IdleType", UnityEngine.Random.Range(1, 3));
    }

    public override void SetLookPosition(Vector3 _pos)
    {
        // A squared length above 0.001 means a length above about 0.032 units. Any point nearer
        // the world origin, including Vector3.zero, clears the target and drops the target weight
        // to 0.
        if (_pos.sqrMagnitude > 0.001)
        {
            targetWeightAnimLookAt = 1f;
            lookPos = _pos;
        }
        else
        {
            targetWeightAnimLookAt = 0f;
            lookPos = Vector3.zero;
        }
    }

    /// <summary>
    /// Reports the seconds timer, not the bool. The window lasts AnimationPlayTime even though
    /// SpecialAttack1 is lowered after three LateUpdate passes.
    /// </summary>
    public override bool IsAnimationSpecialAttackPlaying()
    {
        return timeSpecialAttackPlaying > 0f;
    }

    /// <summary>
    /// Resets idleTime, raises SpecialAttack1 for three LateUpdate passes and opens the timed
    /// window. Calling it again while the attack is playing restarts both.
    /// </summary>
    public override void StartAnimationSpecialAttack()
    {
        idleTime = 0f;
        specialAttackTicks = 3;
        anim.SetBool("SpecialAttack1", true);
        timeSpecialAttackPlaying = AnimationPlayTime;
    }

    public override bool IsAnimationSpecialAttack2Playing()
    {
        return timeSpecialAttack2Playing > 0f;
    }

    /// <summary>
    /// Same pattern as StartAnimationSpecialAttack, using SpecialAttack2 and its own counter and
    /// timer.
    /// </summary>
    public override void StartAnimationSpecialAttack2()
    {
        idleTime = 0f;
        specialAttack2Ticks = 3;
        anim.SetBool("SpecialAttack2", true);
        timeSpecialAttack2Playing = AnimationPlayTime;
    }

    public override bool IsAnimationRagingPlaying()
    {
        return timeRagePlaying > 0f;
    }

    /// <summary>
    /// Same pattern again, using Raging with ragingTicks and timeRagePlaying.
    /// </summary>
    public override void StartAnimationRaging()
    {
        idleTime = 0f;
        ragingTicks = 3;
        anim.SetBool("Raging", true);
        timeRagePlaying = AnimationPlayTime;
    }

    protected override void Update()
    {
        // All five timers count down before the activity checks, so their windows expire even
        // while the biped is hidden or the animator is off. A timer can end slightly below 0,
        // which still reads as not playing.
        base.Update();

        if (timeAttackAnimationPlaying > 0f)
        {
            timeAttackAnimationPlaying -= Time.deltaTime;
        }

        if (timeUseAnimationPlaying > 0f)
        {
            timeUseAnimationPlaying -= Time.deltaTime;
        }

        if (timeSpecialAttackPlaying > 0f)
        {
            timeSpecialAttackPlaying -= Time.deltaTime;
        }

        if (timeSpecialAttack2Playing > 0f)
        {
            timeSpecialAttack2Playing -= Time.deltaTime;
        }

        if (timeRagePlaying > 0f)
        {
            timeRagePlaying -= Time.deltaTime;
        }

        if (!bipedTransform.gameObject.activeInHierarchy)
        {
            return;
        }

        if (!anim.enabled)
        {
            return;
        }

        // Passes speedVertical while the entity is in an elevator or climbing, and 0 otherwise, so
        // VelocityVertical does not hold an old speed.
        if (entityLiving.IsInElevator() || entityLiving.Climbing)
        {
            anim.SetBool("MovingVertically", true);
            anim.SetFloat("VelocityVertical", entityLiving.speedVertical);
        }
        else
        {
            anim.SetBool("MovingVertically", false);
            anim.SetFloat("VelocityVertical", 0f);
        }
    }

    /// <summary>
    /// A body weight of 0 and a head weight of 1 turn only the head, and the same weight is set
    /// whatever layerIndex arrives. A position is set only while a target exists and lookPos is not
    /// zero, so after SetLookPosition(Vector3.zero) the weight fades with no new position given.
    /// </summary>
    public void OnAnimatorIK(int layerIndex)
    {
        anim.SetLookAtWeight(currentWeightAnimLookAt, 0f, 1f);
        if (targetWeightAnimLookAt > 0f)
        {
            if (lookPos != Vector3.zero)
            {
                anim.SetLookAtPosition(lookPos);
            }
        }
    }
}
