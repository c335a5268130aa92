/*
 * Supplies DynamicClassFactory with a table pairing each behaviour type with its encoded name,
 * stored as a char array. getTable returns the same static array on every call.
 */
using UnityEngine;

public class EAIFactory : DynamicClassFactory
{
    public EAIFactory()
    {
    }

    /// <summary>
    /// Entries alternate: a type, then its name. Each name must follow its own type, so the array
    /// always has an even length.
    /// </summary>
    private static object[] table = new object[]
    {
        typeof(EAISwim), "HRkRCy8xNQ==".ToCharArray(),
        typeof(EAIBreakDoor), "HRkRGio9OTMcNzcq".ToCharArray(),
        typeof(EAIBreakBlock), "HRkRGio9OTMaNDc7Mw==".ToCharArray(),
        typeof(EAITerritorial), "HRkRDD0qKjEsNyoxOTQ=".ToCharArray(),
        typeof(EAIApproachAndAttackTarget), "HRkRGSgoKjc5OzAZNjwZLCw5OzMMOSo/PSw=".ToCharArray(),
        typeof(EAIApproachSpot), "HRkRGSgoKjc5OzALKDcs".ToCharArray(),
        typeof(EAIWander), "HRkRDzk2PD0q".ToCharArray(),
        typeof(EAISetAsTargetIfHurt), "HRkRCz0sGSsMOSo/PSwRPhAtKiw=".ToCharArray(),
        typeof(EAISetNearestEntityAsTarget), "HRkRCz0sFj05Kj0rLB02LDEsIRkrDDkqPz0s".ToCharArray(),
        typeof(EAISetAsTargetIfHurt), "HRkRCz0sGSsMOSo/PSwRPhAtKiw=".ToCharArray(),
        typeof(EAIRangedAttackTarget), "HRkRCjk2Pz08GSwsOTszDDkqPz0s".ToCharArray(),
        typeof(EAIRunawayWhenHurt), "HRkRCi02OS85IQ8wPTYQLSos".ToCharArray(),
        typeof(EAIRunawayFromEntity), "HRkRCi02OS85IR4qNzUdNiwxLCE=".ToCharArray(),
        typeof(EAIBlockingTargetTask), "HRkRGjQ3OzMxNj8MOSo/PSwMOSsz".ToCharArray(),
        typeof(EAISetNearestCorpseAsTarget), "HRkRCz0sFj05Kj0rLBs3KigrPRkrDDkqPz0s".ToCharArray()
    };

    protected override object[] getTable()
    {
        return table;
    }
}
