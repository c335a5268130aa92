// Stands in for the NGUI library: UISprite, which keeps the name of its atlas sprite.
public class UISprite : UIBasicSprite
{
	public string spriteName;
}
