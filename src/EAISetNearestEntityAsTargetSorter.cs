/// <summary>
/// Orders entities by squared distance from the entity given at construction, nearest first, for
/// use in a sort; squared distances rank the same as real ones without a square root.
/// </summary>
public class EAISetNearestEntityAsTargetSorter : System.Collections.Generic.IComparer<Entity>
{
    public EAISetNearestEntityAsTargetSorter(Entity _entity)
    {
        this.theEntity = _entity;
    }

    private int CompareByDistance(Entity _ent0, Entity _ent1)
    {
        float distanceSq0 = this.theEntity.GetDistanceSq(_ent0);
        float distanceSq1 = this.theEntity.GetDistanceSq(_ent1);
        if (distanceSq0 < distanceSq1)
        {
            return -1;
        }
        if (distanceSq0 <= distanceSq1)
        {
            return 0;
        }
        return 1;
    }

    public int Compare(Entity _obj1, Entity _obj2)
    {
        return this.CompareByDistance(_obj1, _obj2);
    }

    private Entity theEntity;
}
