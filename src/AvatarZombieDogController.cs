/*
 * Adapts the zombie animator control for a dog. It keeps the inherited state sets but narrows
 * death to one state, skips body-part and spine handling and look-at, and resets idleTime on hits
 * and firing. StartEating and StopEating fire their triggers only when bEating changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class AvatarZombieDogController : AvatarZombieController
{
    private bool bEating;

    protected override void assignStates()
    {
        base.assignStates();

        // Replaces the death set that base.assignStates has just built.
        deathStates = new HashSet<int>
        {
            Animator.StringToHash("ZombieDogDeath")
        };
    }

    protected override void assignBodyParts()
    {
    }

    protected override void updateSpineRotation()
    {
    }

    public override void StartAnimationHit(EnumBodyPartHit _bodyPart, int _dir, int _hitDamage, bool _criticalHit, int _movementState, float random)
    {
        base.StartAnimationHit(_bodyPart, _dir, _hitDamage, _criticalHit, _movementState, random);
        idleTime = 0f;
    }

    /// <summary>
    /// Does not call the base; it only resets idleTime.
    /// </summary>
    public override void StartAnimationFiring()
    {
        idleTime = 0f;
    }

    /// <summary>
    /// Left empty, so the target look-at weight stays 0 and the head is never turned.
    /// </summary>
    public override void SetLookPosition(Vector3 _pos)
    {
    }

    public override void StartEating()
    {
        if (!bEating)
        {
            anim.SetInteger("IdleType", 0);
            anim.SetTrigger("FeedOnPlayer");
            bEating = true;
        }
    }

    public override void StopEating()
    {
        if (bEating)
        {
            anim.SetInteger("IdleType", 0);
            anim.SetTrigger("StopFeedOnPlayer");
            bEating = false;
        }
    }
}
