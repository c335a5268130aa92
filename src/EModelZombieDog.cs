/*
 * Returns the model parent's first child as the model transform.
 */
using UnityEngine;

public class EModelZombieDog : EModelStandard
{
    public override Transform GetModelTransform()
    {
        return this.modelTransformParent.GetChild(0);
    }
}
