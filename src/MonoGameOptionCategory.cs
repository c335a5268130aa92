using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collapsible category holding a group of game option rows
/// </summary>
public partial class MonoGameOptionCategory : MonoBehaviour , INGuiButtonOnClick
{
    public NGuiButtonOnClickHandler btnToggleCategory;

    public UILabel lblCategoryName;

    public UIGrid uiGrid;

    public GameObject GameOptionItemPrefab;

    private MonoGameOptionPanel.OptionCategory category;

    private MonoGameOptionPanel parentGameOptionPanel;

    private List<MonoGameOptionRow> lstGameOptions;

    private bool isShowing;

    private Color modifiedTextColor = new Color(1f, 1f, 0.55f);

    /// <summary>
    /// Initialise all the variables needed on spawn.
    /// </summary>
    protected void Awake()
    {
        btnToggleCategory.OnClickDelegate = this;
        lstGameOptions = new List<MonoGameOptionRow>();
    }

    /// <summary>
    /// Returns whether the options of this category are showing.
    /// </summary>
    public bool IsShowing()
    {
        return isShowing;
    }

    /// <summary>
    /// Applies a game prefs option category to the label that shows under the ngui windows
    /// </summary>
    public void SetCategory(MonoGameOptionPanel.OptionCategory _category)
    {
        category = _category;
        lblCategoryName.text = string.Format("[{0}]", category.ToString());
    }

    /// <summary>
    /// Method as a trigger for the button to toggle category
    /// </summary>
    public void NGuiButtonOnClick(Transform _t)
    {
        if (_t == this.btnToggleCategory.transform)
            isShowing = !isShowing;
    }


    /// <summary>
    /// Check to see if parent panel is not null and either show option or hide
    /// </summary>
    public void Update()
    {
        //Checks to see if panel is not null and shows options if needed
        if (isShowing && parentGameOptionPanel != null)
        {
            ShowOptions();
        }
        else
        {
            HideOptions();
            if (parentGameOptionPanel == null)
            {
                gameObject.SetActive(false);
            }
        }

        bool defaultCategory = true;
        
        //Iterate the options and check that they're not set from anything other than default
        //If they are not, then toggle the color to yellow
        foreach (var option in lstGameOptions)
        {
            if(!option.IsDefaultValue())
            {
                defaultCategory = false;
                break;
            }
        }

        if(defaultCategory == true)
            this.lblCategoryName.color = Color.white;
        else
            this.lblCategoryName.color = modifiedTextColor;


    }

    /// <summary>
    /// Public set for Modified text colour
    /// </summary>
    public void SetModifiedTextColor(Color _color)
    {
        this.modifiedTextColor = _color;
    }


    /// <summary>
    /// Spawns a options control from the prefab.
    /// </summary>
    public GameObject SpawnGameOption( EnumGamePrefs gamePref, MonoGameOptionPanel.GameOptionInfo gameInfo , bool _isNewGameScreen, Transform _btnStart, MonoGameOptionPanel _parentPanel)
    {
        // Doesn't need to try every time
        if (parentGameOptionPanel == null)
            parentGameOptionPanel = _parentPanel;

        GameObject goGameOption = Instantiate(GameOptionItemPrefab);
        goGameOption.transform.parent = uiGrid.transform;
        goGameOption.transform.localPosition = Vector3.zero;
        goGameOption.transform.localRotation = Quaternion.identity;
        goGameOption.transform.localScale = Vector3.one;

        MonoGameOptionRow row = goGameOption.GetComponent<MonoGameOptionRow>();


        row.GameOption = gameInfo.GamePref;
        row.ValueType = gameInfo.ValueType;
        row.TitleLocalizationKey = gameInfo.TitleKey;
        row.IsStatic = gameInfo.IsStatic;
        row.InputType = gameInfo.InputType;
        row.DescriptionLocalizationKey = gameInfo.DescriptionKey;
        row.ValueLocalizationKeys = gameInfo.ValueKeys;
        row.Values = gameInfo.Values;
        row.IsCustomControl = gameInfo.IsCustomControl;
        row.DescriptionTitle = _parentPanel.DescriptionTitle;
        row.DescriptionContent = _parentPanel.DescriptionContent;
        row.Category = gameInfo.Category;
        row.OptionCategory = this;

        gameInfo.GameOptionObject = row.gameObject;
        row.Init(_isNewGameScreen, _btnStart, _parentPanel);

        row.SetDefaultValue();

        //Add the row information for visiblity checks
        lstGameOptions.Add(row);

        uiGrid.Reposition();

        return row.gameObject;
    }
}
