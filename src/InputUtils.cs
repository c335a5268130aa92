/*
 * Input helpers.
 */
using InControl;

public static class InputUtils
{
	/// <summary>
	/// Turns every action set of the input manager on or off, e.g. while the on-screen keyboard
	/// takes the input.
	/// </summary>
	public static void EnableAllPlayerActions(bool enable)
	{
		foreach (PlayerActionSet actionSet in PlayerInputManager.Instance.ActionSets)
		{
			actionSet.Enabled = enable;
		}
	}
}
