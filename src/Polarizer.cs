/// <summary>
/// The deferred renderer's debug view: which of the scene's buffers the camera shows. Nothing is
/// drawn here, so only the choice is kept.
/// </summary>
public static class Polarizer
{
	public enum ViewEnums
	{
		Color,
		Albedo,
		Specular,
		Normals
	}

	private static ViewEnums debugView = ViewEnums.Color;

	public static void SetDebugView(ViewEnums _view)
	{
		debugView = _view;
	}

	public static ViewEnums GetDebugView()
	{
		return debugView;
	}
}
