/*
 * Supplies the values for the map stats panel. Update refreshes every binding each frame, so time,
 * weather and altitude follow the game live. GetBindingValue matches the binding's field name.
 * Label fields return localized text. Value fields return an empty string unless a game is
 * running, and otherwise read the world time, the weather, or the local player's position and
 * stats.
 */
using UnityEngine;

public class XUiC_MapStats : XUiController
{
	public override bool GetBindingValue(ref string value, BindingItem binding)
	{
		string fieldName;
		// The nested negated comparisons act as a switch. Every known name returns true, even when
		// its value stays empty. Only a null or unknown name returns false.
		if ((fieldName = binding.FieldName) != null)
		{
			if (!(fieldName == "playertime"))
			{
				if (!(fieldName == "map_time_label"))
				{
					if (!(fieldName == "playertemp_c"))
					{
						if (!(fieldName == "wind_speed"))
						{
							if (!(fieldName == "map_wind_label"))
							{
								if (!(fieldName == "altitude"))
								{
									if (!(fieldName == "map_altitude_label"))
									{
										if (!(fieldName == "body_temp"))
										{
											if (fieldName == "map_core_temp_label")
											{
												value = Localization.Get("xuiMapCoreTemp", string.Empty);
												return true;
											}
										}
										else
										{
											value = string.Empty;
											if (XUi.IsGameRunning())
											{
												value = XUiM_Player.GetCoreTemp(XUiM_Player.GetPlayer(-1)).ToString();
											}
											return true;
										}
									}
									else
									{
										value = Localization.Get("xuiMapAltitude", string.Empty);
										return true;
									}
								}
								else
								{
									value = string.Empty;
									if (XUi.IsGameRunning())
									{
										// Height above sea level, rounded. For y 75.6 and sea
										// level 60 this gives 16, shown as "+16". A value below
										// sea level shows its own minus sign, and zero shows as
										// "0".
										int heightAboveSea = Mathf.RoundToInt(GameManager.Instance.World.GetLocalPlayer().GetPosition().y - WeatherManager.SeaLevel());
										value = string.Format("{0}{1}", (heightAboveSea <= 0) ? string.Empty : "+", heightAboveSea);
									}
									return true;
								}
							}
							else
							{
								value = Localization.Get("xuiMapWindSpeed", string.Empty);
								return true;
							}
						}
						else
						{
							value = string.Empty;
							if (XUi.IsGameRunning())
							{
								value = Mathf.RoundToInt(WeatherManager.GetWindSpeed()).ToString();
							}
							return true;
						}
					}
					else
					{
						value = string.Empty;
						if (XUi.IsGameRunning())
						{
							if (GamePrefs.GetBool(EnumGamePrefs.OptionsTempCelsius))
							{
								// The height offset from the player's stats is added before the
								// Celsius conversion, so both units include it.
								float celsius = Utils.ToCelsius(WeatherManager.theInstance.GetCurrentTemperatureValue() + GameManager.Instance.World.GetLocalPlayer().Stats.HeightTemperatureOffset);
								value = string.Format(Localization.Get("xuiTempCelsiusFormat", string.Empty), Mathf.RoundToInt(celsius));
							}
							else
							{
								value = string.Format(Localization.Get("xuiTempFahrenheitFormat", string.Empty), Mathf.RoundToInt(WeatherManager.theInstance.GetCurrentTemperatureValue() + GameManager.Instance.World.GetLocalPlayer().Stats.HeightTemperatureOffset));
							}
						}
						return true;
					}
				}
				else
				{
					value = Localization.Get("xuiMapTime", string.Empty);
					return true;
				}
			}
			else
			{
				value = string.Empty;
				if (XUi.IsGameRunning())
				{
					ulong worldTime = GameManager.Instance.World.worldTime;
					// Splits the single world time counter into day, hour and minute.
					int days = GameUtils.WorldTimeToDays(worldTime);
					int hours = GameUtils.WorldTimeToHours(worldTime);
					int minutes = GameUtils.WorldTimeToMinutes(worldTime);
					value = string.Format(Localization.Get("xuiMapDateTimeLabel", string.Empty), days, hours, minutes);
				}
				return true;
			}
		}
		return false;
	}

	public override void Update(float _dt)
	{
		base.Update(_dt);
		RefreshBindings(false);
	}
}
