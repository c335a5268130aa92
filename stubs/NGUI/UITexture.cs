// Stands in for the NGUI library: UITexture, which keeps its texture and UV rectangle.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}
