/*
 * Declares the plain standard entity model and a supply crate model that keeps its parachute apart
 * from skin changes.
 */
using UnityEngine;


public class EModelStandard : EModelBase
{
}

public class EModelSupplyCrate : EModelStandard
{
    public Transform parachute;

    public override void Init(global::World _world, Entity _entity)
    {
        base.Init(_world, _entity);
        // Found after base.Init, so the parachute can be excluded when a skin texture is applied.
        parachute = base.transform.FindInChilds("ZPara");
    }

    public override void SetSkinTexture(string _texture)
    {
        base.SetSkinTexture(_texture);
        if (_texture == null || _texture.Length == 0)
        {
            return;
        }
        // Only the first child that is not the parachute gets the texture. With children ZPara
        // then Crate, Crate is textured and the loop stops.
        for (int i = 0; i < this.modelTransformParent.childCount; i++)
        {
            Transform child = this.modelTransformParent.GetChild(i);
            if (child != parachute)
            {
                child.GetComponent<Renderer>().material.mainTexture = (Resources.Load("Entities/Players/_Textures/UMA/" + _texture, typeof(Texture2D)) as Texture2D);
                break;
            }
        }
    }
}
