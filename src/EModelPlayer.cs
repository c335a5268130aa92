using UnityEngine;

public class EModelPlayer : EModelStandard
{
    public override void SetSkinTexture(string _textureName)
    {
        base.SetSkinTexture(_textureName);
        Transform transform = modelTransformParent.Find(modelTransformParent.GetChild(0).name);
        Transform transform2 = null;
        if (transform != null)
        {
            transform2 = transform.Find("ArmorModel/boybody3");
            if (transform2 != null)
            {
                Texture2D texture2D = Resources.Load("Entities/Players/_Textures/UMA/" + _textureName, typeof(Texture2D)) as Texture2D;
                transform2.GetComponent<Renderer>().material.mainTexture = texture2D;
            }
        }
    }
}
