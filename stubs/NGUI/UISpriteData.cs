// Stands in for the NGUI library: UISpriteData, where a sprite lies in its atlas texture.
public class UISpriteData
{
	public string name = "Sprite";
	public int x;
	public int y;
	public int width;
	public int height;
}
