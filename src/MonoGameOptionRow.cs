/*
 * Binds one game preference to a settings row that shows either a text box or a dropdown, and
 * writes the user's edits back to GamePrefs. Init builds the dropdown's display strings from
 * localization keys and the Values array. SetDefaultValue then shows the stored pref, which only
 * works once those items exist. SetDefaultValue also sets isInitialized, and together with
 * isDropDown (set on the first dropdown click) this gates OnSelectionChanged, so values set by
 * code are not written back as user choices. IsDefaultValue compares the pref with the current
 * game mode's defaults table, and the row text is tinted whenever they differ.
 */
using System;
using System.Linq;
using System.Text;

using UnityEngine;

public class MonoGameOptionRow : MonoBehaviour
{
	//Main Control
	public EnumGamePrefs GameOption;
	public GOValueType ValueType;
	public string TitleLocalizationKey;
	public bool IsStatic;
	public GOInputType InputType;

	//Values array, used where the selected value is not a direct translation
	public object[] Values;

	//Text values to be displayed
	public string[] ValueLocalizationKeys;
	public string DescriptionLocalizationKey;

	public UIPopupList dropdownList;
	public UIInput textBox;
	public UILabel title;
	public UILabel DescriptionTitle;
	public UILabel DescriptionContent;
	//For the UI.
	public MonoGameOptionPanel.OptionCategory Category;

	public MonoGameOptionCategory OptionCategory;

	//This is true if this row is for a custom control
	public bool IsCustomControl;

	string PreviousValue;

	private bool isInitialized;

	Transform btnStart;

	/// <summary>
	/// Pale yellow tint applied by ChangeTextColor whenever the pref differs from the game mode's
	/// default; white is used otherwise.
	/// </summary>
	Color modifiedColor;

	MonoGameOptionPanel parentPanel;

	/// <summary>
	/// Set by the first dropdown click and never cleared; until then OnSelectionChanged ignores
	/// selection events.
	/// </summary>
	private bool isDropDown;

	/// <summary>
	/// True while OnClick is passing a click on to the other components of this object.
	/// </summary>
	private bool isForwardingClick;

	Vector3 originalPosition;

	public void Init(bool newGamePanel, Transform _btnStart, MonoGameOptionPanel _parentPanel)
	{
		btnStart = _btnStart;
		parentPanel = _parentPanel;

        modifiedColor = new Color(1f, 1.0f, 0.55f);

		if (GameOption == EnumGamePrefs.GameName)
		{
			// Only on the new-game panel does pressing Enter in the name box try to start the
			// game, and every keystroke is routed through OnInputDelegate.
			if (newGamePanel)
			{

				EventDelegate controlSubmit = EventDelegate.Add(this.textBox.onSubmit, AutoClick);
				EventDelegate.Add(textBox.onChange, OnInputDelegate);
			}
		}

		// Only one of the two controls is shown; the other control's parent object is hidden.
		if (null != dropdownList || null != textBox)
		{
			//Textboxes
			if (InputType == GOInputType.Textbox)
			{
				textBox.transform.parent.gameObject.SetActive(true);
				if (dropdownList != null)
				{
					dropdownList.transform.parent.gameObject.SetActive(false);
				}
				if (ValueLocalizationKeys.Length > 0)
				{
					textBox.value = Localization.Get(ValueLocalizationKeys[0], "");
				}
			}
			//DropList
			else if (InputType == GOInputType.Dropdown)
			{
				dropdownList.transform.parent.gameObject.SetActive(true);
				if (textBox != null)
				{
					textBox.transform.parent.gameObject.SetActive(false);
				}
				
				// Items are cleared first so that calling Init again does not append duplicates.
				dropdownList.items.Clear();

				//Set up drop down list items from ValueLocalizationKeys
				if (IsCustomControl || ValueType == GOValueType.Bool)
				{
					// Item order matters for Bool rows: index 0 means false and index 1 means
					// true, as SetDefaultValue and OnSelectionChanged both assume.
					foreach (string s in ValueLocalizationKeys)
					{
						dropdownList.items.Add(Localization.Get(s, ""));
					}
				}
				//Set up drop down list items from values
				else if (ValueType == GOValueType.Int)
				{
					// Values must hold boxed ints here, because the foreach unboxes each element.
					foreach (int i in Values)
					{
						if (i == -1 && GameOption == EnumGamePrefs.LootRespawnDays)
						{
							dropdownList.items.Add(Localization.Get("xuiDisabled", ""));
							continue;
						}
						if(i == 0 && GameOption == EnumGamePrefs.LandClaimOfflineDurabilityModifier)
						{
							dropdownList.items.Add(Localization.Get("xuiOff", ""));
							continue;
						}
						if(i == 0 && GameOption == EnumGamePrefs.LandClaimOnlineDurabilityModifier)
						{
							dropdownList.items.Add(Localization.Get("xuiOff", ""));
							continue;
						}
						// AirDropFrequency values are hours shown as whole days. For example, 72
						// takes the plural key and is formatted with 72 / 24 = 3.
						if(GameOption == EnumGamePrefs.AirDropFrequency)
						{
							if(i == 0)
							{
								dropdownList.items.Add(Localization.Get("xuiDisabled", ""));
								continue;
							}
							//Example is ValUnitD1
							//ValUnitD1=hour
							//ValUnitDn=hours
							//ValUnitD1 is for a value of 1
							//ValUnitDn is for all other values
							dropdownList.items.Add(string.Format(Localization.Get(ValueLocalizationKeys[0] + (i > 1 ? "n" : ""), ""), (i / 24)));	
							continue;
						}
						// A zero for any option other than LootAbundance shows "none" for the dead
						// zone. Otherwise it shows the plural unit text filled with the
						// single-player string.
						if(i == 0 && GameOption != EnumGamePrefs.LootAbundance)
						{
							if (GameOption == EnumGamePrefs.LandClaimDeadZone)
							{
								dropdownList.items.Add(Localization.Get("xuiNone", ""));
							}
							else 
							{
								dropdownList.items.Add(string.Format(Localization.Get(ValueLocalizationKeys[0] + "n", "")
							    	, Localization.Get("xuiMenuOneSinglePlayer", "")));
							}
							continue;
						}
						
						//Example is ValUnitD1
						//ValUnitD1=hour
						//ValUnitDn=hours
						//ValUnitD1 is for a value of 1
						//ValUnitDn is for all other values
						dropdownList.items.Add(string.Format(Localization.Get(ValueLocalizationKeys[0] + (i > 1 ? "n" : ""), "")
							, i));				
					}
				}
			}
		}

		title.text = Localization.Get(TitleLocalizationKey, "");

		if (GameOption == EnumGamePrefs.GameName)
		{
			// A stored name shorter than two characters is replaced with a prompt before it is
			// shown. Validation then runs so the panel reflects the current name.
			if (GamePrefs.GetString(EnumGamePrefs.GameName).Length < 2)
			{
				GamePrefs.Set(EnumGamePrefs.GameName, "Please Enter A Game Name");
			}
			textBox.value = GamePrefs.GetString(EnumGamePrefs.GameName).Trim();
			bool bResult = parentPanel.ValidateGameName();
		}



	}

	//////////////////////////////////////////////////////////////////////////
	/// Functions
	//////////////////////////////////////////////////////////////////////////

	protected void AutoClick()
	{
		// Enter only presses the start button when one was supplied and the game name passes
		// validation.
		if (btnStart)
		{
			if (parentPanel.ValidateGameName())
			{
				btnStart.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Sets this control with its default value from the GamePrefs
	/// </summary>
	public void SetDefaultValue()
	{
		// Each branch must produce exactly the same text that Init put into the dropdown items, so
		// that the shown value matches a list entry.
		try
		{
			if (ValueType == GOValueType.Int)
			{
				int Value = GamePrefs.GetInt(GameOption);
				if (InputType == GOInputType.Textbox)
				{

					textBox.value = Value.ToString();
	
				}
				else if (!IsCustomControl)
				{
					string sValue = Value.ToString();

					//-1 indicates days 0. It needs to be displayed as Disabled, not as Sundays
					if (Value == -1 && this.GameOption == EnumGamePrefs.LootRespawnDays)
					{
						dropdownList.value = Localization.Get("xuiDisabled", "");
					}
					else if (Value == 0 && this.GameOption == EnumGamePrefs.LandClaimOfflineDurabilityModifier)
					{
						dropdownList.value = Localization.Get("xuiOff", "");
					}
					else if (Value == 0 && this.GameOption == EnumGamePrefs.LandClaimOnlineDurabilityModifier)
					{
						dropdownList.value = Localization.Get("xuiOff", "");
					}
					else if (this.GameOption == EnumGamePrefs.AirDropFrequency)
					{
						if(Value == 0)
						{
							dropdownList.value = Localization.Get("xuiDisabled", "");
						}else
						{
							//Example is ValUnitD1
							//ValUnitD1=hour
							//ValUnitDn=hours
							//ValUnitD1 is for a value of 1
							//ValUnitDn is for all other values
							dropdownList.value = string.Format(Localization.Get(this.ValueLocalizationKeys[0] + (Value > 1 ? "n" : ""), "")
							, (Value / 24));	
						}
					}
					else if (Value == 0 && this.GameOption != EnumGamePrefs.LootAbundance)
					{
						// Value is 0 in this branch, so the plural key is always chosen.
						dropdownList.value = string.Format(Localization.Get(this.ValueLocalizationKeys[0] + (Value == 1 ? "" : "n"), "")
						, Localization.Get("xuiMenuOneSinglePlayer", ""));
					}
					else
					{
						//Example is ValUnitD1
						//ValUnitD1=hour
						//ValUnitDn=hours
						//ValUnitD1 is for a value of 1
						//ValUnitDn is for all other values
						dropdownList.value = string.Format(Localization.Get(this.ValueLocalizationKeys[0] + (Value == 1 ? "" : "n"), "")
						, sValue);	
					}
				}
				else
				{
					// For custom controls the stored int is used directly as the item index.
					dropdownList.value = dropdownList.items[Value];
				}
			}
			else if (ValueType == GOValueType.Bool)
			{
				bool bValue = GamePrefs.GetBool(GameOption);

				dropdownList.value = dropdownList.items[bValue ? 1 : 0];
			}
			else
			{
				if (InputType == GOInputType.Textbox)
				{

					textBox.value = GamePrefs.GetString(this.GameOption);
				
				}
				else
				{
					string sValue = GamePrefs.GetString(GameOption);
					// If the stored string is not among the items, IndexOf gives -1 and the
					// indexing throws. The exception is logged by the catch below.
					int id = dropdownList.items.IndexOf(sValue);
			
					//Get the translated text for the option in the list of supported options
					dropdownList.value = dropdownList.items[id];
				}
			}
		}
		catch (Exception e)
		{
			Log.Exception(e);
		}

		// Set even after a logged exception, so later user selections are still written to
		// GamePrefs.
		isInitialized = true;
	}

	private void ChangeTextColor(Color c)
	{
		if (textBox != null && this.InputType == GOInputType.Textbox)
		{
			// Recolours the child object named "Label" of whichever control is active.
			textBox.transform.FindChild("Label").GetComponent<UILabel>().color = c;
		}
		else if (dropdownList != null)
		{
			dropdownList.transform.FindChild("Label").GetComponent<UILabel>().color = c;
		}
	}

	public bool IsDefaultValue()
	{
		// Returns false when no panel or mode is available, or when the option is not listed, so
		// such rows always show the tint.
		if (parentPanel == null || parentPanel.CurrentGameMode == null)
		{
			return false;
		}
		
		//Get the table of supported game prefs
		object[,] supportedGamePrefs = parentPanel.CurrentGameMode.GetSupportedGamePrefsInfo();
		
		int prefIndex = -1;

		// Each table row holds the pref in column 0 and its default value in column 2.
		for(int i=0; i < supportedGamePrefs.GetLength(0); i++)
		{
			if(GameOption == (EnumGamePrefs)supportedGamePrefs[i,0])
			{
				prefIndex = i;
				break;
			}
		}

		if (prefIndex == -1)
		{
			return false;
		}

		switch (ValueType)
		{
			case GOValueType.Int:
				return (GamePrefs.GetInt(GameOption) == (int)supportedGamePrefs[prefIndex,2]);
			case GOValueType.String:
				return (GamePrefs.GetString(GameOption) == (string)supportedGamePrefs[prefIndex,2]);
			case GOValueType.Bool:
				return (GamePrefs.GetBool(GameOption) == (bool)supportedGamePrefs[prefIndex,2]);
			default:
				return false;
		}
		

	}

	//////////////////////////////////////////////////////////////////////////
	/// Event Handlers
	//////////////////////////////////////////////////////////////////////////

	protected void OnHover(bool isOver)
	{
		if (isOver)
		{
			// Colons are stripped from the title for the description header, so "Difficulty:" is
			// shown as "Difficulty".
			DescriptionTitle.text = Localization.Get(TitleLocalizationKey, "").Replace(":", "");

			DescriptionContent.text = Localization.Get(DescriptionLocalizationKey, "");
		}
	}

	protected void OnDropDownClick(bool isShowing)
	{
		isDropDown = true;

		if (parentPanel.GetScrollingPanel() == null)
		{
			return;
		}
	}

	public void OnSelectionChanged(string selectedItem)
	{

		// Skips changes made before SetDefaultValue has run, or before the user has opened the
		// dropdown.
		if (!this.isInitialized || !this.isDropDown)
		{
			return;
		}

		// The index is found by exact text match against the built item strings.
		int Index = dropdownList.items.FindIndex(0, delegate(string value)
		{
			return value == selectedItem;
		});
		//ValueType = int in the master list means that we set the game pref to a straight translation
		//without any customization
		if (ValueType == GOValueType.Int)
		{
			// An unmatched item (index -1) falls back to the first entry. Without Values the index
			// itself is stored as the pref.
			Index = (Index >= 0) ? Index : 0;

			if (Values == null)
			{
				GamePrefs.Set(GameOption, Index);
			}
			else
			{
				GamePrefs.Set(GameOption, (int)Values[Index]);
			}
		}
		else if (ValueType == GOValueType.Bool)
		{
			// The second item means true; any other index, including no match, stores false.
			GamePrefs.Set(GameOption, Index == 1);
		}
		else
		{
			// String prefs store the trimmed display text itself.
			GamePrefs.Set(GameOption, (selectedItem == null ? selectedItem : selectedItem.Trim()));

			if (GameOption == EnumGamePrefs.GameWorld)
			{
				parentPanel.ValidateGameName();
			}
		}

		if (GameOption.Equals(EnumGamePrefs.GameDifficulty))
		{
			parentPanel.DifficultyChanged();
		}

		if (!IsDefaultValue())
		{
			ChangeTextColor(modifiedColor);
		}
		else
		{
			ChangeTextColor(Color.white);
		}
		
		//Push the scrolling panel back to its starting position
		if (parentPanel.GetScrollingPanel() != null)
		{
			// A small negative scroll is applied to the scrolling panel after each selection.
			parentPanel.GetScrollingPanel().Scroll(-.01f);
		}
	}

	public void OnInputDelegate()
	{
		OnInput(UIInput.current.value);
	}

	protected void OnInput(string text)
	{
		// Rows without a text box hand the input to other components on this object.
		if (textBox == null)
		{
			//Send a message to whatever component that belongs to this gameobject and
			//let it handle the input.  
			gameObject.SendMessage("OnInput", text, SendMessageOptions.DontRequireReceiver);
			return;
		}
		if (ValueType == GOValueType.Int)
		{
			int integerValue=0;
			
			bool valid = int.TryParse(text, out integerValue);

			// Only positive numbers are stored; zero, negative or non-numeric text leaves the pref
			// unchanged.
			if (integerValue > 0)
			{
				GamePrefs.Set(GameOption, integerValue);
			}
		}
		else
		{
			GamePrefs.Set(GameOption, (textBox.value == null ? textBox.value : textBox.value.Trim()));

		}
		
		if (GameOption == EnumGamePrefs.GameName)
		{
			GameObject label = GameObject.Find("LblFullPath");
			// Name validation runs only when an object named "LblFullPath" exists in the scene.
			if (label != null)
			{
				parentPanel.ValidateGameName();
			}
		}

		if (!IsDefaultValue())
		{
			ChangeTextColor(modifiedColor);
		}
		else
		{
			ChangeTextColor(Color.white);
		}
	}

	protected void Update()
	{
        // Re-checked every frame, so the tint also follows pref changes made by other code.
        if (!IsDefaultValue())
        {
            ChangeTextColor(modifiedColor);
        }
        else { ChangeTextColor(Color.white); }
	}

	protected void OnClick()
	{
		if (textBox == null && dropdownList == null)
		{
			return;
		}

		if (textBox == null)
		{
			//Send a message to whatever component that belongs to this gameobject and
			//let it handle the input.  
			if (isForwardingClick)
			{
				return;
			}
			isForwardingClick = true;
			try
			{
				gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
			finally
			{
				isForwardingClick = false;
			}
			return;
		}
		
		// Commits the trimmed game name on click, then validates it.
		if (GameOption == EnumGamePrefs.GameName)
		{
			//Strictly for textbox controls
			GamePrefs.Set(GameOption, (textBox.value == null ? textBox.value : textBox.value.Trim()));
			bool bResult = parentPanel.ValidateGameName();
		}
	}
	
	public void OnInputTextChanged(string text)
	{
		// Stores the text as typed, without trimming.
		GamePrefs.Set(GameOption, textBox.value);
	}
}
