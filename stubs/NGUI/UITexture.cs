// Stands in for the NGUI library: UITexture, which keeps its texture and UV rectangle.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	private Material mMaterial;

	// The texture's own material, made on first use.
	public Material material
	{
		get
		{
			if (this.mMaterial == null)
			{
				this.mMaterial = new Material((Shader)null);
			}
			return this.mMaterial;
		}
		set
		{
			this.mMaterial = value;
		}
	}
}
