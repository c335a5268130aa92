/*
 * Serializable weather parameter paired with a minimum and maximum, defaulting to 0 to 1.
 */
using System;

[Serializable]
public class WeatherCondition
{
	public enum WeatherParam
	{
		Fog,
		Raining,
		Wet,
		Snow,
		Snowing,
		Temperature,
		Wind,
		CloudThickness
	}

	public WeatherCondition.WeatherParam condition;

	public float minValue;

	public float maxValue = 1f;
}
