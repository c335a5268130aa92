/// <summary>
/// Settings of the AI director: whether it logs what it does.
/// </summary>
public static class AIDirectorConstants
{
	public static bool DebugOutput;
}
