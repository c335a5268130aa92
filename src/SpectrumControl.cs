/*
 * Serializable weather type with a name, a priority defaulting to 1, value-range conditions, and a
 * matched-condition index that starts at -1.
 */
using System;

[Serializable]
public class SpectrumControl
{
	public enum WeatherType
	{
		Snowy,
		Stormy,
		Rainy,
		Foggy,
		Biome,
		BloodMoon
	}

	public string name;

	public SpectrumControl.WeatherType spectrum;

	public WeatherCondition[] conditions;

	public int priority = 1;

	public int passedConditionIndex = -1;

	public WeatherCondition.WeatherParam passedCondition = WeatherCondition.WeatherParam.CloudThickness;
}
