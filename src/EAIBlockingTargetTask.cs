/*
 * Runs exactly while bShouldRun is true; EAIApproachAndAttackTarget sets it when a chase expires
 * and clears it on a hit or on Reset.
 */
using Legacy;
using UnityEngine;

public class EAIBlockingTargetTask : EAIBase
{
    public EAIBlockingTargetTask()
    {
        this.MutexBits = 1;
    }

    public override bool CanExecute()
    {
        return this.bShouldRun;
    }

    public override bool Continue()
    {
        return this.bShouldRun;
    }

    public bool bShouldRun;
}
