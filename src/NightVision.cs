/*
 * Renders the camera image through a night-vision material every frame. The inspector values are
 * copied into shader properties. Pass 1 then draws a monochrome image into a temporary buffer, and
 * passes 2 and 3 alternate between two temporary buffers, with the last blur pass writing to the
 * destination. The material is loaded once and then cached.
 */
using UnityEngine;

public class NightVision : MonoBehaviour
{
	/// <summary>
	/// Stays null until the resource loads, so every frame retries the load until it succeeds.
	/// </summary>
	private Material material;
	
	// Textures used to modify the scene.
	public Texture2D noiseTexture;
	public Texture2D maskTexture;

	// Customizable options in the inspector.
	// The main color used throughout the effect.
	public float strength;
	public Color color;
	public Color blowoutColor;
	public Color undertoneColor;

	public float resolution;
	public float contrast;

	public float blowoutThreshold;
	public float blowoutStrength;
	public float undertoneStrength;

	// This function is called after the camera is ready to render and
	// after all post processing effects have been applied. It is where
	// we do the post processing.
	// Parameters:
	//		source: The original image.
	//		destination: Where to send the post processed image.
	public void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		// Load our shader material once and keep it.
		if (material == null)
			material = Resources.Load<Material> ("Materials/NightVision"); 

		// Returns before any temporary buffer is requested, so nothing needs releasing on this
		// path.
		if (material == null)
		{
			DebugLog.To ("NightVision Material Missing", "NightVision");
			return;
		}
		
		// Create our temporary storage for doing our 
		// draw operations.
		RenderTexture tempSource = RenderTexture.GetTemporary (source.width, source.height);
		// Two buffers of the same size let each blur pass read from one while writing to the
		// other.
		RenderTexture tempDest = RenderTexture.GetTemporary (source.width, source.height);

		// Send all of our customizable values over to the shader.
		if (noiseTexture != null)
			material.SetTexture ("_NoiseTex", noiseTexture);
		// An unassigned texture leaves the material's current value in place.
		if (maskTexture != null)
			material.SetTexture ("_NoiseMask", maskTexture);
		material.SetColor ("_Color", color);
		material.SetColor ("_ColorBlowout", blowoutColor);
		material.SetColor ("_ColorUndertone", undertoneColor);

		material.SetFloat ("_Strength", strength);
		material.SetFloat ("_Resolution", resolution);
		material.SetFloat ("_GammaContrast", contrast);
		material.SetFloat ("_BlowoutThreshold", blowoutThreshold);
		material.SetFloat ("_BlowoutStrength", blowoutStrength);
		material.SetFloat ("_UndertoneStrength", undertoneStrength);

		// Perform our Monochrome draw operation.
		Graphics.Blit (source, tempSource, material, 1);

		// Perform four passes of the blur operation: horizontal, vertical, horizontal, vertical
		Graphics.Blit (tempSource, tempDest, material, 2);
		Graphics.Blit (tempDest, tempSource, material, 3);
		Graphics.Blit (tempSource, tempDest, material, 2);
		Graphics.Blit (tempDest, destination, material, 3);

		// Release our temporary buffers for draw operations.
		RenderTexture.ReleaseTemporary (tempSource);
        // The buffers are requested anew on every call, so both are released every frame.
        RenderTexture.ReleaseTemporary(tempDest);
    }
}
