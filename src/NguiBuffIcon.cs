/*
 * Shows a buff's details in the shared info popup while the pointer is over this icon and, for HUD
 * icons, fades the icon out and then destroys it. OnHover sets the hover flag and opens the popup.
 * Update then rebuilds the header and text every frame through CalcBuffValues, so remaining times
 * stay current, and hides the popup once the buff is null or expired. CalcBuffValues formats
 * timers through GetTime and GetTimeLeft, which hand scheduled timers to GetTimeNice, and writes
 * its result into NGuiWdwInfoPopup.Instance. The popup is a shared singleton, so hover end, expiry
 * and OnDisable all hide it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NguiBuffIcon : MonoBehaviour
{
	/// <summary>
	/// May be null: CalcBuffValues then writes nothing, and Update hides the popup while hovered.
	/// </summary>
	public Buff buff;
	/// <summary>
	/// Read only in Awake, so it must already be set when the component wakes. HUD icons need a
	/// parent that has a child named BackgroundSprite.
	/// </summary>
	public bool IsHudIcon;
	
	/// <summary>
	/// Found once in Awake and used to reach the local player, whose stat objects are compared
	/// against each modifier's Stat.
	/// </summary>
	GameManager m_GM;
	/// <summary>
	/// Set by OnHover. While it is true, Update either refreshes the popup or hides it.
	/// </summary>
	bool m_isMouseOver;
	/// <summary>
	/// Both sprites lose alpha together in Update. The icon sprite is the one on this object, so
	/// when its alpha reaches zero this object is destroyed.
	/// </summary>
	UISprite m_HudBackgroundSprite;
	UISprite m_HudBackgroundIconSprite;

	protected void Awake()
	{
		m_GM = FindObjectOfType(typeof(GameManager)) as GameManager;
		
		if (IsHudIcon)
		{
			m_HudBackgroundSprite = transform.parent.FindChild("BackgroundSprite").GetComponent<UISprite>();
			m_HudBackgroundIconSprite = transform.GetComponent<UISprite>();
		}
    }

	/// <summary>
	/// The header is the buff name. The content lists the buff's total and remaining time, then one
	/// line per stat modifier, then the description.
	/// </summary>
	protected void CalcBuffValues()
	{
		if (buff == null)
		{
			return;
		}

		string sHeader = buff.Name;
		string sContent = string.Empty;

		// A plain null and BuffTimer.Null are both treated as no timer, so no time lines are
		// added.
		if (buff.Timer != null && buff.Timer != BuffTimer.Null)
		{
			string sBuffRemainingTime = GetTime(buff.Timer);
			if (sBuffRemainingTime != null)
			{
    			sContent += "total: " + sBuffRemainingTime + "\n";
			}

			string sBuffTimeLeft = GetTimeLeft(buff.Timer);
			if (sBuffTimeLeft != null)
			{
				sContent += "left: " + sBuffTimeLeft + "\n";
			}
		}
		
		List<StatModifier> arStatModifiers = buff.StatModifiers;
		if (arStatModifiers != null)
		{
			if (arStatModifiers.Any<StatModifier>())
			{
				sContent += "Effects:";
				for (int i = 0; i < buff.StatModifiers.Count; i++)
				{
					string sStatName = string.Empty;
					StatModifier mod = buff.StatModifiers[i];
					// Stats are matched by reference against the local player's stat objects. A
					// modifier on any other stat leaves sStatName empty.
					EntityPlayer pPlayer = m_GM.World.GetLocalPlayer();
					if (buff.StatModifiers[i].Stat == pPlayer.Stats.Health)
					{
						sStatName = "Healing";
					}
					else if (buff.StatModifiers[i].Stat == pPlayer.Stats.Stamina)
					{
						sStatName = "Stamina";
					}
					else if (buff.StatModifiers[i].Stat == pPlayer.Stats.Gassiness)
					{
						sStatName = "Gassiness";
					}
					else if (buff.StatModifiers[i].Stat == pPlayer.Stats.Sickness)
					{
						sStatName = "Sickness";
					}
					else if (buff.StatModifiers[i].Stat == pPlayer.Stats.SpeedModifier)
					{
						sStatName = "Speed";
					}
					else if (buff.StatModifiers[i].Stat == pPlayer.Stats.Wellness)
					{
						sStatName = "Well-being";
					}
					else if (buff.StatModifiers[i].Stat == pPlayer.Stats.CoreTemp)
					{
						sStatName = "Core temperature";
					}
					else if (buff.StatModifiers[i].Stat == pPlayer.Stats.Food)
					{
						sStatName = "Food";
					}
					else if (buff.StatModifiers[i].Stat == pPlayer.Stats.Water)
					{
						sStatName = "Water";
					}

					// Null when the modifier has no timer, which selects the shorter formats
					// without a "for" part.
					string sStatRemainingTime = GetTime(buff.StatModifiers[i].Timer);

					if (mod.ClassId == EnumStatModifierClassId.StatModifierValueOT)
					{
						StatModifierValueOT castMod = (mod as StatModifierValueOT);
						if (sStatRemainingTime != null)
						{
							//value, frequency, sStatRemainingTime
							sContent += "\n" + string.Format("{0} {1}/s for {3}", sStatName, castMod.Value, castMod.Frequency, sStatRemainingTime);
						}
						else
						{
							//value, frequency
							sContent += "\n" + string.Format("{0} {1}/s for {2}", sStatName, castMod.Value, castMod.Frequency);
						}
					}
					else if (mod.ClassId == EnumStatModifierClassId.StatModifierSetValue)
					{
						StatModifierSetValue castMod = (mod as StatModifierSetValue);
						// Percent change from the original value, rounded half up. Value 150 on
						// OriginalValue 100 gives 50+0.5 floored to 50, shown as +50%. Value 80
						// gives -20+0.5 = -19.5, floored to -20, shown as -20%. A result of 0 adds
						// no line.
						float fDifference = castMod.Value - castMod.Stat.OriginalValue;
						int iValue = Mathf.FloorToInt((fDifference * 100.0f / castMod.Stat.OriginalValue) + 0.5f);
						if (iValue != 0)
						{
							if (sStatRemainingTime != null)
							{
								// iValue is nonzero here, so this branch means positive. The other
								// branch negates it and writes the minus sign itself.
								if (iValue >= 0.0f)
								{
									sContent += "\n" + string.Format("+{0}% {1} for {2}", iValue, sStatName, sStatRemainingTime);
								}
								else
								{
									sContent += "\n" + string.Format("-{0}% {1} for {2}", -iValue, sStatName, sStatRemainingTime);
								}
							}
							else
							{
								if (iValue >= 0.0f)
								{
									sContent += "\n" + string.Format("+{0}% {1}", iValue, sStatName);
								}
								else
								{
									sContent += "\n" + string.Format("-{0}% {1}", -iValue, sStatName);
								}
							}
						}
					}
					else if (mod.ClassId == EnumStatModifierClassId.StatModifierModifyValue)
					{
						StatModifierModifyValue castMod = (mod as StatModifierModifyValue);
						// Here Value itself is taken as the change, so Value 25 on OriginalValue
						// 100 gives +25%.
						int iValue = Mathf.FloorToInt(((castMod.Value) * 100.0f / castMod.Stat.OriginalValue) + 0.5f);
						if (iValue != 0)
						{
							if (sStatRemainingTime != null)
							{
								if (iValue >= 0.0f)
								{
									sContent += "\n" + string.Format("+{0}% {1} for {2}", iValue, sStatName, sStatRemainingTime);
								}
								else
								{
									sContent += "\n" + string.Format("-{0}% {1} for {2}", -iValue, sStatName, sStatRemainingTime);
								}
							}
							else
							{
								if (iValue >= 0.0f)
								{
									sContent += "\n" + string.Format("+{0}% {1}", iValue, sStatName);
								}
								else
								{
									sContent += "\n" + string.Format("-{0}% {1}", -iValue, sStatName);
								}
							}
						}
					}
					else if (mod.ClassId == EnumStatModifierClassId.StatModifierMulValue)
					{
						StatModifierMulValue castMod = (mod as StatModifierMulValue);
						// Uses the same percent formula as the modify case, applied to Value.
						int iValue = Mathf.FloorToInt(((castMod.Value) * 100.0f / castMod.Stat.OriginalValue) + 0.5f);
						if (iValue != 0)
						{
							if (sStatRemainingTime != null)
							{
								if (iValue >= 0.0f)
								{
									sContent += "\n" + string.Format("+{0}% {1} for {2}", iValue, sStatName, sStatRemainingTime);
								}
								else
								{
									sContent += "\n" + string.Format("-{0}% {1} for {2}", -iValue, sStatName, sStatRemainingTime);
								}
							}
							else
							{
								if (iValue >= 0.0f)
								{
									sContent += "\n" + string.Format("+{0}% {1}", iValue, sStatName);
								}
								else
								{
									sContent += "\n" + string.Format("-{0}% {1}", -iValue, sStatName);
								}
							}
						}
					}
					else
					{
						// An unrecognised class is logged and then formatted like StatModifierMax.
						if (mod.ClassId != EnumStatModifierClassId.StatModifierMax)
						{
							Log.Warning("NguiBuffIcon Unknown StatModifier class {0}", mod.ClassId.ToString());
						}
						StatModifierMax castMod = (mod as StatModifierMax);
						if (sStatRemainingTime != null)
						{
							sContent += "\n" + string.Format("{0} part of max {1} for {2}", sStatName, castMod.Value, sStatRemainingTime);
						}
						else
						{
							sContent += "\n" + string.Format("{0} part of max {1}", sStatName, castMod.Value);
						}
					}

					// Uses the modifier's own timer, not the buff's, and appends after that
					// modifier's effect line.
					string sStatTimeLeft = GetTimeLeft(buff.StatModifiers[i].Timer);
					if (sStatTimeLeft != null)
					{
						sContent += "\ntime left " + sStatTimeLeft;
					}
				}
			}
		}

		if (buff.Description.Any<char>())
		{
    		sContent += buff.Description + "\n";
		}

		// Writing both values on each call lets Update keep the shown text current while the
		// pointer stays on the icon.
		NGuiWdwInfoPopup.Instance.Header = sHeader;
		NGuiWdwInfoPopup.Instance.Content = sContent;
	}

	/// <summary>
	/// Converts world time to a short label, counting 24000 units per day and 1000 per hour. With
	/// at least one day, hours are rounded: 50500 gives 2 days with 2500 left, and 2.5+0.5 floors
	/// to 3, so the label is "2d 3h". A remainder of 23000 or more is capped at 23h, so the label
	/// never shows 24h. Under a day, minutes are rounded the same way: 3500 gives "3h 30m". A
	/// remainder of 990 or more is capped, so 3995 shows "3h 59m" instead of 60m.
	/// </summary>
	string GetTimeNice(int _worldTime)
	{
		int days = _worldTime / 24000;
		_worldTime -= (days * 24000);
		if (days > 0)
		{
			if (_worldTime >= 23000)
			{
				return string.Format("{0}d {1}h", days, 23);
			}
			else
			{
				return string.Format("{0}d {1}h", days, (int)Mathf.Floor(_worldTime / 1000.0f + 0.5f));
			}
		}

		int hours = _worldTime / 1000;
		_worldTime -= (hours * 1000);
		if (_worldTime >= 990)
		{
			return string.Format("{0}h {1}m", hours, 59);
		}
		else
		{
			return string.Format("{0}h {1}m", hours, (int)Mathf.Floor((_worldTime / 1000.0f) * 60.0f + 0.5f));
		}
	}

	/// <summary>
	/// Returns the total length of a timer, or null when there is none. Duration timers show whole
	/// seconds rounded half up, so 12.6 becomes "13 s". Any other timer is treated as a
	/// BuffTimerScheduled and formatted by GetTimeNice.
	/// </summary>
	string GetTime(BuffTimer _Timer)
	{
		if (_Timer == null || _Timer == BuffTimer.Null)
		{
			return null;
		}

		if (_Timer is BuffTimerDuration)
		{
			return string.Format("{0} s", Mathf.FloorToInt((_Timer as BuffTimerDuration).Duration + 0.5f));
		}
		else
		{
			return GetTimeNice((_Timer as BuffTimerScheduled).Duration);
		}
	}

	/// <summary>
	/// Mirrors GetTime but reads TimeLeft instead of Duration.
	/// </summary>
	string GetTimeLeft(BuffTimer _Timer)
	{
		if (_Timer == null || _Timer == BuffTimer.Null)
		{
			return null;
		}

		if (_Timer is BuffTimerDuration)
		{
			return string.Format("{0} s", Mathf.FloorToInt((_Timer as BuffTimerDuration).TimeLeft + 0.5f));
		}
		else
		{
			return GetTimeNice((_Timer as BuffTimerScheduled).TimeLeft);
		}
	}
	
	protected void Update()
	{
		// A null or expired buff closes the popup instead of rebuilding its text.
		if (m_isMouseOver && (buff == null ||
			(buff != null && buff.Expired == true)))
		{
			NGuiWdwInfoPopup.Instance.Hide();
		}
		else if (m_isMouseOver)
		{
			CalcBuffValues();
		}

		if (IsHudIcon)
		{
			// Flash icon on buff being started
			float fadeSpeed = Time.deltaTime * 0.05f;
			// Alpha drops by 0.05 per second whatever the frame rate, so from an alpha of 1 it
			// reaches 0 after about 20 seconds.
			m_HudBackgroundSprite.alpha -= fadeSpeed;
			m_HudBackgroundIconSprite.alpha -= fadeSpeed;
	
			if (m_HudBackgroundIconSprite.alpha <= 0.0f)
			{
				// This removes the icon object itself. The background sprite on the parent's child
				// is left in place.
				Destroy(m_HudBackgroundIconSprite.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Hides the popup if the icon is disabled during a hover, because Update will no longer run to
	/// close it.
	/// </summary>
	protected void OnDisable()
	{
		if (m_isMouseOver)
		{
			NGuiWdwInfoPopup.Instance.Hide();
		}
	}

	/// <summary>
	/// NGUI hover callback. The popup opens with the name and empty content, and CalcBuffValues
	/// fills in the content straight away instead of waiting for the next Update.
	/// </summary>
	protected void OnHover(bool _isOver)
	{
		m_isMouseOver = _isOver;

		if (_isOver)
		{
			NGuiWdwInfoPopup.Instance.Show(buff.Name, string.Empty);
			CalcBuffValues();
		}
		else
		{
			NGuiWdwInfoPopup.Instance.Hide();
		}
	}

}
