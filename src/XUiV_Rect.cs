/// <summary>
/// A plain rectangle that holds and places other views; it draws nothing itself.
/// </summary>
public class XUiV_Rect : XUiView
{
	public XUiV_Rect(string _id)
		: base(_id)
	{
	}
}
