/*
 * Applies a named skin texture to the player model's body mesh after the base handling.
 */
using UnityEngine;

public class EModelPlayer : EModelStandard
{
    public override void SetSkinTexture(string _textureName)
    {
        base.SetSkinTexture(_textureName);
        // The first model child is looked up by its own name, and the body is found at
        // "ArmorModel/boybody3" beneath it. The parent must have at least one child.
        Transform modelTransform = modelTransformParent.Find(modelTransformParent.GetChild(0).name);
        Transform bodyTransform = null;
        if (modelTransform != null)
        {
            bodyTransform = modelTransform.Find("ArmorModel/boybody3");
            if (bodyTransform != null)
            {
                Texture2D texture2D = Resources.Load("Entities/Players/_Textures/UMA/" + _textureName, typeof(Texture2D)) as Texture2D;
                bodyTransform.GetComponent<Renderer>().material.mainTexture = texture2D;
            }
        }
    }
}
