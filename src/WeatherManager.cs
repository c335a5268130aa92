/*
 * The weather: the current value of every weather parameter and the sky colouring (spectrum),
 * which blends from a source to a target weather type or is forced to one.
 */
using UnityEngine;

public class WeatherManager
{
	public static WeatherManager theInstance = new WeatherManager();

	public static int GameSpeed = 1;

	public static bool forceSpectrumOn;

	public static SpectrumControl.WeatherType forcedSpectrum = SpectrumControl.WeatherType.Biome;

	public static SpectrumControl.WeatherType sourceWeatherType = SpectrumControl.WeatherType.Biome;

	public static SpectrumControl.WeatherType targetWeatherType = SpectrumControl.WeatherType.Biome;

	public static float sSpectrumLerp = 1f;

	private const float cSeaLevel = 32f;

	private float[] values = new float[System.Enum.GetValues(typeof(WeatherCondition.WeatherParam)).Length];

	public WeatherManager()
	{
		this.values[(int)WeatherCondition.WeatherParam.Temperature] = 70f;
	}

	/// <summary>
	/// Back to plain weather of the biomes for a new game.
	/// </summary>
	public static void InitForNewGame()
	{
		WeatherManager.theInstance = new WeatherManager();
		WeatherManager.forceSpectrumOn = false;
		WeatherManager.sourceWeatherType = SpectrumControl.WeatherType.Biome;
		WeatherManager.targetWeatherType = SpectrumControl.WeatherType.Biome;
		WeatherManager.sSpectrumLerp = 1f;
	}

	/// <summary>
	/// Forces the sky to a weather type, blending from the one shown now.
	/// </summary>
	public static void SetSpectrum(SpectrumControl.WeatherType _type)
	{
		WeatherManager.forceSpectrumOn = true;
		WeatherManager.forcedSpectrum = _type;
		WeatherManager.sourceWeatherType = WeatherManager.targetWeatherType;
		WeatherManager.targetWeatherType = _type;
		WeatherManager.sSpectrumLerp = 0f;
	}

	public static float GetCurrentSnowValue()
	{
		return WeatherManager.theInstance.values[(int)WeatherCondition.WeatherParam.Snow];
	}

	public static float GetWindSpeed()
	{
		return WeatherManager.theInstance.values[(int)WeatherCondition.WeatherParam.Wind];
	}

	public static float SeaLevel()
	{
		return cSeaLevel;
	}

	/// <summary>
	/// Degrees Fahrenheit.
	/// </summary>
	public float GetCurrentTemperatureValue()
	{
		return this.values[(int)WeatherCondition.WeatherParam.Temperature];
	}
}
