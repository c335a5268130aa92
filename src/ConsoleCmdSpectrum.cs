/*
 * Console command that reports or overrides the GPU spectrum effect held in WeatherManager's
 * static state. With no arguments it prints either the forced spectrum, when forcing is on, or the
 * current blend between the source and target weather types. With exactly one keyword it maps the
 * lowercased word onto a SpectrumControl.WeatherType and passes it to WeatherManager.SetSpectrum,
 * while 'clear' only drops the forced flag. Extra arguments and unknown keywords change nothing
 * and print nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class ConsoleCmdSpectrum : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[]
		{
			"spectrum"
		};
	}

	public override string GetDescription()
	{
		return "Change the gpu spectrum effect.";
	}

	public override string GetHelp()
	{
		return "Specify an effect with any of the following case insensitive keywords: biome, snowy, rainy, stormy, foggy, bloodmoon or clear. If no keyword is specified the game returns to controlling the effect automatically.";
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		if (_params.Count == 0)
		{
			// sSpectrumLerp is the blend fraction toward the target, so the source weight is its
			// complement; for example, 0.25 gives a source weight of 0.75 and a target weight of
			// 0.25.
			float sourceWeight = 1f - WeatherManager.sSpectrumLerp;
			float targetWeight = WeatherManager.sSpectrumLerp;
			// Names are found by indexing Enum.GetNames with the enum's numeric value, which
			// relies on WeatherType members being numbered 0, 1, 2 and so on in declaration order.
			string sourceName = Enum.GetNames(typeof(SpectrumControl.WeatherType))[(int)WeatherManager.sourceWeatherType];
			string targetName = Enum.GetNames(typeof(SpectrumControl.WeatherType))[(int)WeatherManager.targetWeatherType];
			// A forced spectrum takes precedence in the report, so the blend values computed above
			// are not printed in that case.
			if (WeatherManager.forceSpectrumOn)
			{
				SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Forced spectrum: " + Enum.GetNames(typeof(SpectrumControl.WeatherType))[(int)WeatherManager.forcedSpectrum]);
				return;
			}
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output(string.Concat(new object[]
			{
				"Spectrum is lerping at ",
				sourceWeight,
				" from ",
				sourceName,
				" to ",
				targetWeight,
				" from ",
				targetName
			}));
			return;
		}
		else
		{
			// The argument is lowercased, which makes matching case-insensitive because every
			// literal compared against it is already lowercase.
			string keyword = _params[0].ToLower();
			if (_params.Count == 1)
			{
				if (keyword.Equals("snowy".ToLower()))
				{
					WeatherManager.SetSpectrum(SpectrumControl.WeatherType.Snowy);
					return;
				}
				if (keyword.Equals("rainy".ToLower()))
				{
					WeatherManager.SetSpectrum(SpectrumControl.WeatherType.Rainy);
					return;
				}
				if (keyword.Equals("stormy".ToLower()))
				{
					WeatherManager.SetSpectrum(SpectrumControl.WeatherType.Stormy);
					return;
				}
				if (keyword.Equals("foggy".ToLower()))
				{
					WeatherManager.SetSpectrum(SpectrumControl.WeatherType.Foggy);
					return;
				}
				if (keyword.Equals("bloodmoon".ToLower()))
				{
					WeatherManager.SetSpectrum(SpectrumControl.WeatherType.BloodMoon);
					return;
				}
				if (keyword.Equals("biome".ToLower()))
				{
					WeatherManager.SetSpectrum(SpectrumControl.WeatherType.Biome);
					return;
				}
				// 'clear' only turns forcing off, handing control back to automatic selection
				// without calling SetSpectrum.
				if (keyword.Equals("clear".ToLower()))
				{
					WeatherManager.forceSpectrumOn = false;
				}
			}
			return;
		}
	}
}
