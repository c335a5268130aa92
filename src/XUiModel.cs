/// <summary>
/// Empty model type with only a parameterless constructor and no state.
/// </summary>
public class XUiModel
{
	public XUiModel()
	{
	}
}
