// Stands in for InControl's Mouse: the mouse controls an action can be bound to, numbered as the library numbers them.
namespace InControl
{
	public enum Mouse
	{
		None,
		LeftButton,
		RightButton,
		MiddleButton
	}
}
