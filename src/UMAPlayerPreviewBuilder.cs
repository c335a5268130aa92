/*
 * Keeps the preview character's skinned mesh materials white and hands out the preview camera's
 * render texture. Awake finds the PlayerContainer child, which Start and Update then use to reset
 * colors, so Awake must run first.
 */
using UnityEngine;

public class UMAPlayerPreviewBuilder : MonoBehaviour {
    private Transform mainPlayer;
    private System.Collections.Generic.List<Material> materials;

    protected void Awake()
    {
		mainPlayer = transform.FindChild ("PlayerContainer");
        materials = new System.Collections.Generic.List<Material>();
    }

    protected void Start()
    {
        ResetMainColor();
    }

    protected void Update()
    {
        // Runs every frame, so a tint set on any material with a _Color property is undone by the
        // next frame.
        ResetMainColor();
    }
	
	protected void ResetMainColor()
	{
        if (mainPlayer.childCount > 0)
        {
            SkinnedMeshRenderer smr = mainPlayer.GetComponentInChildren<SkinnedMeshRenderer> ();
			
			if(smr!=null)
			{
				for(int i=0; i<smr.materials.Length;i++)
				{
					if(!smr.materials[i].HasProperty("_Color"))
						continue;
					// Materials already white are skipped, so a color is only written when it
					// differs.
					if(smr.materials[i].color==Color.white)
						continue;
					smr.materials[i].color = Color.white;
				}
			}
        }
	}

	/// <summary>
	/// Returns the target texture of the camera on the RenderCameraPreview child.
	/// </summary>
	public Texture GetTexture()
	{

		Transform preview = transform.FindChild ("RenderCameraPreview");

		Camera PreviewCamera = preview.GetComponent<Camera>();

		return PreviewCamera.targetTexture;
	}
}
