using System.Collections.Generic;

/// <summary>
/// The camera's full-screen image effects, each with numbered strengths (0 off). Nothing is drawn
/// here, so only the strengths are kept.
/// </summary>
public static class ImageEffectManager
{
	private static readonly Dictionary<string, float> strengths = new Dictionary<string, float>();

	// Sets strength _index of the named effect; true once it is set.
	public static bool SetEffect(string _name, int _index, float _strength)
	{
		strengths[_name + "/" + _index] = _strength;
		return true;
	}
}
