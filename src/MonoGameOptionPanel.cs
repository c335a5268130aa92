/*
 * Drives a menu panel for starting a new game or continuing a saved one. It registers a catalog of
 * preference options, builds option rows grouped by category for the selected mode, tracks the
 * chosen world and its preview image, and lists saves found on disk. OnEnable rebuilds in a fixed
 * order: option metadata, then the mode list that sets CurrentGameMode, then rows and level list.
 * Each spawned row's GameObject is written back into its GameOptions entry so load, reset and hide
 * calls can reach it. Picking a save updates GamePrefs and the save directory, then reloads its
 * serverconfig.xml and rebuilds the rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Linq;
using UnityEngine;

public partial class MonoGameOptionPanel : MonoBehaviour {
  /// <summary>
  /// Chooses between the new-game and continue layouts: Awake toggles NewSection and
  /// ContinueSection from it, and ValidateGameName uses it to decide whether an existing save is a
  /// clash or a requirement.
  /// </summary>
  public bool IsNewGameScreen;
  /// <summary>
  /// Prefab instantiated for each category block and for each row that SpawnGameOption creates.
  /// </summary>
  public GameObject GameOption;
  public UILabel LevelTitle;
  public UIPopupList GameModeList;
  public UITexture levelPreview;
  /// <summary>
  /// Mode whose supported preferences decide which rows SpawnGameOptionCategory creates;
  /// SetUpGameModeOptions and GameModeChanged assign it, and it must be non-null before ChangePage
  /// or ResetToDefaults run.
  /// </summary>
  public GameMode CurrentGameMode;
  public Texture2D noPreviewImage;

  public Transform LevelList;
  /// <summary>
  /// Label shown in place of the multiplayer options when ValidateGameName fails; its text names
  /// the first check that failed.
  /// </summary>
  public Transform DuplicateGameName;
  public Transform SaveGameList;
  public GameObject LevelListItem;
  public GameObject SaveGameListItem;

  public UILabel DescriptionTitle;
  public UILabel DescriptionContent;
  public UILabel LevelName;
  public UILabel LevelDescription;

  /// <summary>
  /// These three fixed rows are initialized in OnEnable with the screen type and multiplayer
  /// container, the same arguments spawned option rows receive.
  /// </summary>
  public MonoGameOptionRow GameModeOption;
  public MonoGameOptionRow GameNameOption;
  public MonoGameOptionRow GameWorldOption;

  public Transform NewSection;
  public Transform ContinueSection;

  public UIDraggablePanel draggablePanel;

  /// <summary>
  /// Count is a sentinel rather than a category: ChangePage loops from 0 to Count-1, so a value
  /// added before Count gets its own spawned category block.
  /// </summary>
  public enum OptionCategory : int {
    GameOptions,
    AdvancedOptions,
    Multiplayer,
    Count,
  }

  /// <summary>
  /// World metadata keyed by world name in LevelNames; LevelChanged shows CustName when it is set
  /// and falls back to RealName.
  /// </summary>
  protected struct LevelInfo {
    public string RealName;
    public string CustName;
    public string[] GameModes;
    public string Description;
  }

  /// <summary>
  /// Describes one option row before it exists; for bool options ValueKeys and Values are parallel
  /// arrays where index 0 is false and index 1 is true, and GameOptionObject stays null until a
  /// category spawns the row.
  /// </summary>
  public struct GameOptionInfo {
    public EnumGamePrefs GamePref;
    public GOValueType ValueType;
    public string TitleKey;
    public bool IsStatic;
    public GOInputType InputType;
    public string DescriptionKey;
    public string[] ValueKeys;
    public object[] Values;
    public GameObject GameOptionObject;
    public bool IsCustomControl;
    public OptionCategory Category;
    public EnumGamePrefs[] switchOptions;
  }

  /// <summary>
  /// One discovered save; IsLegacySave is true for saves found under the Saves game directory and
  /// false for those under the SaveGameFolder preference, and it later picks the save directory
  /// override.
  /// </summary>
  private struct SaveGameFolder {
    public string GameName;
    public string WorldName;
    public string GameModeName;
    public DateTime Time;
    public bool IsLegacySave;
  }

  /// <summary>
  /// Static, so these flags are shared by every panel instance; OnEnable and
  /// CreateSaveGameListObjects set them to ask LateUpdate to reposition the option table and the
  /// save list.
  /// </summary>
  private static bool resetGameName;
  private static bool refreshSaveGames;
  private Transform GameOptionPanel;

  /// <summary>
  /// Registry of every option this panel knows, keyed by preference; entries are structs, so any
  /// change must be written back through the indexer to stick.
  /// </summary>
  private Dictionary<EnumGamePrefs, GameOptionInfo> GameOptions;

  private Dictionary<OptionCategory, MonoGameOptionCategory> GameOptionCategories;

  /// <summary>
  /// Parallel to GameModeList.items: index i in both lists refers to the same mode, which
  /// GameModeChanged relies on to map a selected label back to a GameMode.
  /// </summary>
  private List<GameMode> GameModes;

  private Dictionary<string, LevelInfo> LevelNames;

  private Transform MultiGameOption;
  private Transform doubleOptionNavigation;

  private UILabel PageCounterLabel;
  private List<SaveGameFolder> SaveGames = new List<SaveGameFolder>();
  private int CurrentPage;
  private EnumGamePrefs[] CurrentSupportedPrefs;
  /// <summary>
  /// Game name plus world name of the last save applied, used by SelectedSaveGameChanged to skip
  /// reapplying the same selection.
  /// </summary>
  private string lastLevelSelect = string.Empty;
  /// <summary>
  /// Fixed at 1, so NextPage and PreviousPage keep CurrentPage at 0 and only redraw.
  /// </summary>
  private readonly int PageCount = 1;
  private float updateTimer;

  /// <summary>
  /// Looks up the sibling Multiplayer and DoubleOptionNavigation objects and the child
  /// GameOptionPanel only when no reference is set, so inspector assignments take precedence. The
  /// collections created here survive disable and re-enable, while OnEnable recreates the category
  /// and level maps each time.
  /// </summary>
  protected void Awake() {
    if (MultiGameOption == null) {
      MultiGameOption = transform.parent.FindInChilds("Multiplayer");
    }
    if (doubleOptionNavigation == null) {
      doubleOptionNavigation = transform.parent.FindInChilds("DoubleOptionNavigation");
    }
    if (GameOptionPanel == null) {
      GameOptionPanel = transform.FindInChilds("GameOptionPanel");
    }
    NewSection.gameObject.SetActive(IsNewGameScreen);
    ContinueSection.gameObject.SetActive(!IsNewGameScreen);

    GameModes = new List<GameMode>();
    GameOptions = new Dictionary<EnumGamePrefs, GameOptionInfo>();
  }

  protected void OnEnable() {
    // ChangePage writes the page text into this label, so the navigation object has to be found
    // for any redraw to work.
    if (doubleOptionNavigation) {
      PageCounterLabel = doubleOptionNavigation.GetComponent<UILabel>();
    }
    GameOptionCategories = new Dictionary<OptionCategory, MonoGameOptionCategory>();
    LevelNames = new Dictionary<string, LevelInfo>();

    // Order matters: SetupGameOptions must fill GameOptions and SetUpGameModeOptions must pick
    // CurrentGameMode before rows are initialized and before any path that reaches ChangePage.
    SetupGameOptions();
    SetUpGameModeOptions();

    GameNameOption.Init(IsNewGameScreen, MultiGameOption, this);
    GameWorldOption.Init(IsNewGameScreen, MultiGameOption, this);
    GameModeOption.Init(IsNewGameScreen, MultiGameOption, this);
    CreateLevelList();
    CreateLevelEntries();

    if (!IsNewGameScreen) {
      // The save directory override is cleared first so the listing and the automatic selection of
      // the newest save start from the default directory.
      GameUtils.SetOverrideSaveGameDir(null);
      SetUpSaveGameList();
      refreshSaveGames = true;
      MultiGameOption.gameObject.SetActive(true);
    } else {
      MultiGameOption.gameObject.SetActive(false);
      // On the new-game screen the stored name is validated up front so the warning label or the
      // options show correctly, then the stored world is applied as if the user had picked it.
      ValidateGameName();
      LevelChanged(GamePrefs.GetString(EnumGamePrefs.GameWorld));
    }
    resetGameName = true;
  }

  /// <summary>
  /// Rebuilds only the option metadata: it clears the registry, destroys existing children of the
  /// option panel and resets the scroll position, then registers each option with its category,
  /// labels and choices. No rows are created here; ChangePage and SpawnGameOptionCategory turn
  /// these entries into rows.
  /// </summary>
  protected void SetupGameOptions() {
    GameOptions.Clear();
    // Destroy is deferred to the end of the frame, so childCount stays constant while this loop
    // runs and every child is visited.
    for (int i = 0; i < GameOptionPanel.childCount; ++i) {
      Destroy(GameOptionPanel.GetChild(i).gameObject);
    }
    GameOptionPanel.parent.GetComponent<UIDraggablePanel>().ResetPosition();

    // Custom options get the given value keys and no Values array, and are flagged as custom
    // controls.
    CreateGameOptionCustom(EnumGamePrefs.GameDifficulty, GOValueType.Int, OptionCategory.GameOptions,
      "xuiGeneralGameDifficulty", false, GOInputType.Dropdown, "xuiGameOptionGeneralGameDifficulty",
      new string[] { "xuiGameOptionGeneralGameDifficulty0", "xuiGameOptionGeneralGameDifficulty1", "xuiGameOptionGeneralGameDifficulty2", "xuiGameOptionGeneralGameDifficulty3", "xuiGameOptionGeneralGameDifficulty4", "xuiGameOptionGeneralGameDifficultyCustom" });

    CreateGameOptionCustom(EnumGamePrefs.PlayerKillingMode, GOValueType.Int, OptionCategory.Multiplayer,
      "xuiMultiplayerPVP", false, GOInputType.Dropdown, "xuiGameOptionGeneralPVP",
      new string[] { "xuiGameOptionGeneralPVPoff", "xuiGameOptionGeneralPVPdeadParty", "xuiGameOptionGeneralPVPnoParty", "xuiGameOptionGeneralPVPon" });

    CreateGameOptionInt(EnumGamePrefs.MatchLength, OptionCategory.Multiplayer, "igguiServerOptionsMatchLength",
      true, "igguiServerOptionsMatchLengthDesc", new object[] { 0, 5, 10, 15, 20, 30, 60 });

    CreateGameOptionInt(EnumGamePrefs.FragLimit, OptionCategory.Multiplayer, "xuiServerOptionsFragLimit",
      true, "igguiServerOptionsFragLimitDesc", new object[] { 0, 1, 5, 10, 15, 20, 25, 50 });

    CreateGameOptionInt(EnumGamePrefs.DayCount, OptionCategory.Multiplayer, "xuiDuskOrDawnGame",
      true, "xuiDaysMatchEnds", new object[] { 0, 1, 3, 5, 7, 9 });

    // Each preference may be registered once; Dictionary.Add throws on a repeated key, which is
    // why GameOptions is cleared at the top.
    CreateGameOptionBool(EnumGamePrefs.RebuildMap, OptionCategory.Multiplayer, "xuiMultiplayerRebuildMap",
      true, "xuiMRMRegenerateInstruction", "xuiMRMResetInstruction", new EnumGamePrefs[0]);

    CreateGameOptionBool(EnumGamePrefs.ZombiePlayers, OptionCategory.Multiplayer, "xuiMultiplayerZombiePlayer",
      false, "xuiKeepParty", "xuiNoParty", new EnumGamePrefs[0]);

    CreateGameOptionBool( EnumGamePrefs.ServerIsPublic, OptionCategory.Multiplayer, "xuiRegServerListing", false,
      "xuiRegServerListingPublicInstruction", "xuiRegServerListingFriendsInstruction", new EnumGamePrefs[0]);
    // The string helper derives the description key by appending ToolTip, so this option uses
    // xuiLoginGatePasswordToolTip.
    CreateGameOptionString(EnumGamePrefs.ServerPassword, OptionCategory.Multiplayer, "xuiLoginGatePassword",
      true);
    // The only value key here is the default port rendered as text.
    CreateGameOptionCustom(EnumGamePrefs.ServerPort, GOValueType.Int, OptionCategory.Multiplayer,
      "xuiServerPort", true, GOInputType.Textbox, "xuiServerPortInstruction",
      new string[] { Constants.cDefaultPort.ToString() });

    CreateGameOptionInt(EnumGamePrefs.ServerMaxPlayerCount, OptionCategory.Multiplayer, "xuiServerMaxPlayer",
      true, "xuiServerMaxPlayerInstruction", new object[] { 2, 4, 8, 16 });

    // GameOptions
    CreateGameOptionCustom(EnumGamePrefs.ZombiesRun, GOValueType.Int, OptionCategory.GameOptions,
      "xuiZombiesRun", false, GOInputType.Dropdown, "xuiGameOptionGeneralZombieSprintInstruction",
      new string[] { "xuiGameOptionGeneralZombieSprintSometimes", "xuiGameOptionGeneralZombieSprintDay", "xuiGameOptionGeneralZombieSprintNight" });

    CreateGameOptionCustom(EnumGamePrefs.EnemyDifficulty, GOValueType.Int, OptionCategory.GameOptions,
      "xuiGOEnemyDifficulty", false, GOInputType.Dropdown, "xuiGOEnemyDifficultyInstruction",
      new string[] { "xuiGOEnemyDifficultyNormal", "xuiGOEnemyDifficultyFeral" });
    CreateGameOptionInt(EnumGamePrefs.DayLightLength, OptionCategory.GameOptions, "xuiGODayLightLength",
      false, "xuiGODlLHours", new object[] { 12, 14, 16, 18 });
    CreateGameOptionCustom(EnumGamePrefs.DropOnDeath, GOValueType.Int, OptionCategory.AdvancedOptions,
      "xuiDroponDeath", false, GOInputType.Dropdown, "xuiDroponDeathInstruction",
      new string[] { "xuiDropNothing", "xuiDropBackpack", "xuiDropToolbelt", "xuiDropAll" });
    CreateGameOptionCustom(EnumGamePrefs.DropOnQuit, GOValueType.Int, OptionCategory.AdvancedOptions,
      "xuiDroponQuit", false, GOInputType.Dropdown, "xuiDroponQuitInstruction",
      new string[] { "xuiDroponQuitNone", "xuiDropNothing", "xuiDropBackpack", "xuiDropToolbelt" });
    CreateGameOptionInt(EnumGamePrefs.EnemySenseMemory, OptionCategory.AdvancedOptions, "xuiEnemySenseMemory",
      false, "xuiEnemySenseDurationWarning", new object[] { 30, 45, 60, 75, 90 });
    CreateGameOptionCustom(EnumGamePrefs.EnemySpawnMode, GOValueType.Int, OptionCategory.AdvancedOptions,
      "xuiEnemySpawnModeSwitch", false, GOInputType.Dropdown, "xuiEnemySpawnModeInstruction",
      new string[] { "xuiEnemySpawnModeVanillaFixed", "xuiEnemySpawnModeVanillaScaled", "xuiEnemySpawnModeSwitchAlways", "1/3 xuiEnemySpawnModeLight", "1/2 xuiEnemySpawnModeLight", "3/4 xuiEnemySpawnModeLight" });
    CreateGameOptionInt(EnumGamePrefs.BlockDurabilityModifier, OptionCategory.AdvancedOptions, "xuiBlockDurabilityModifier",
      false, "xuiBlockDurabilityModifierWarning", new object[] { 25, 50, 100, 200 });
    CreateGameOptionInt(EnumGamePrefs.LootRespawnDays, OptionCategory.AdvancedOptions, "xuiLootRespawnDays",
      false, "xuiLootRespawnDaysWarning", new object[] { -1, 5, 10, 15, 20, 30, 40, 50 });
    CreateGameOptionInt(EnumGamePrefs.LootAbundance, OptionCategory.AdvancedOptions, "xuiLootAbundance",
      false, "xuiLootAbundanceWarning", new object[] { 25, 50, 75, 100, 150, 200 });
    CreateGameOptionInt(EnumGamePrefs.AirDropFrequency, OptionCategory.AdvancedOptions, "xuiAirDropFrequency",
      false, "xuiAirDropFrequencyInstruction", new object[] { 0, 24, 72, 168 });
    CreateGameOptionInt(EnumGamePrefs.DayNightLength, OptionCategory.AdvancedOptions, "xuiGODayNight",
      false, "igguiServerOptionsMatchLengthDesc", new object[] { 10, 20, 30, 40, 50, 60, 90, 120 });
    CreateGameOptionBool(EnumGamePrefs.BuildCreate, OptionCategory.AdvancedOptions, "xuiBuildOrCreate",
      false, "xuiKeepParty", "xuiNoParty", new EnumGamePrefs[0]);

    // MultiGameOptions
    CreateGameOptionInt(EnumGamePrefs.LandClaimSize, OptionCategory.Multiplayer, "xuiLandClaimSize",
      false, "xuiLandClaimSizeLong", new object[] { 7, 11, 13, 15, 31 });
    CreateGameOptionInt(EnumGamePrefs.LandClaimDeadZone, OptionCategory.Multiplayer, "xuiLandClaimDeadZone",
      false, "xuiLandClaimDeadZoneInstruction", new object[] { 0, 5, 10, 15, 20, 30, 40, 50 });
    CreateGameOptionInt(EnumGamePrefs.LandClaimExpiryTime, OptionCategory.Multiplayer, "xuiLandClaimExpiryTime",
      false, "xuiLandClaimExpiryTimeInstruction", new object[] { 1, 2, 3, 4, 5, 10 });
    CreateGameOptionCustom(EnumGamePrefs.LandClaimDecayMode, GOValueType.Int, OptionCategory.Multiplayer,
      "xuiLandClaimDecayMode", false, GOInputType.Dropdown, "xuiLandClaimDecayModeInstruction",
      new string[] { "xuiLandClaimDecayLinear", "xuiLandClaimDecayExponential", "xuiLandClaimDecayFullLifetime" });
    CreateGameOptionInt(EnumGamePrefs.LandClaimOnlineDurabilityModifier, OptionCategory.Multiplayer,
      "xuiLandClaimOnlineDurabilityModifier", false, "xuiLandClaimOnlineDurabilityModifierInstruction",
      new object[] { 0, 1, 2, 4, 8, 16, 32, 64, 128, 256 });
    CreateGameOptionInt(EnumGamePrefs.LandClaimOfflineDurabilityModifier, OptionCategory.Multiplayer,
      "xuiLandClaimOfflineDurabilityModifier", false, "xuiLandClaimOfflineDurabilityModifierInstruction",
      new object[] { 0, 1, 2, 4, 8, 16, 32, 64, 128, 256 });
    CreateGameOptionBool(EnumGamePrefs.PersistentPlayerProfiles, OptionCategory.GameOptions,
      "xuiPersistentPlayerProfiles", false, "xuiKeepParty",
      "xuiNoParty", new EnumGamePrefs[0]);
    CreateGameOptionBool(EnumGamePrefs.AirDropMarker, OptionCategory.AdvancedOptions,
      "xuiAirDropMarker", false,
      "xuiKeepParty", "xuiNoParty", new EnumGamePrefs[0]);
  }

  /// <summary>
  /// Clamps CurrentPage to the range 0 to PageCount-1 and redraws either way, so a click on the
  /// last page still rebuilds the categories.
  /// </summary>
  public void NextPage() {
    if (CurrentPage + 1 < PageCount) {
      ++CurrentPage;
    }
    ChangePage();
  }

  public void PreviousPage() {
    if (CurrentPage > 0) {
      --CurrentPage;
    }
    ChangePage();
  }

  protected void LateUpdate() {
    if (resetGameName) {
      // Re-enabling the panel here undoes the SetActive(false) that GameModeChanged and ChangePage
      // use to hide rows while they are rebuilt.
      GameOptionPanel.GetComponent<UITable>().Reposition();
      GameOptionPanel.gameObject.SetActive(true);
    }
    if (refreshSaveGames) {
      SaveGameList.GetComponent<UIGrid>().Reposition();
    }
    // The level grid is repositioned every frame; the table and save list only when their static
    // flags are set.
    LevelList.gameObject.GetComponent<UIGrid>().Reposition();
  }

  public void DifficultyChanged() {

  }

  /// <summary>
  /// Maps the chosen label back to a mode through its index in GameModeList.items; a label not in
  /// the list gives -1 and an index past GameModes is ignored, leaving the option panel deactivated
  /// until something re-enables it.
  /// </summary>
  public void GameModeChanged(string selectedItem) {
    int modeIndex = this.GameModeList.items.IndexOf(selectedItem);
    // Reset the current page
    CurrentPage = 0;
    // Hide all game options since the game mode changed
    GameOptionPanel.gameObject.SetActive(false);
    if (modeIndex < GameModes.Count) {
      if (modeIndex > -1) {
        // Fetch supported game options from game mode
        object[,] supportedGamePrefsInfo = GameModes[modeIndex].GetSupportedGamePrefsInfo();
        int prefCount = supportedGamePrefsInfo.GetLength(0);
        CurrentSupportedPrefs = new EnumGamePrefs[prefCount];
        for (int i = 0; i < prefCount; i++) {
          // Column 0 of each row in the mode's info table holds the preference as an int; only
          // that column is read here.
          CurrentSupportedPrefs[i] = (EnumGamePrefs)(int)supportedGamePrefsInfo[i, 0];
        }
        // Store current game mode and refresh content
        CurrentGameMode = GameModes[modeIndex];
        ChangePage();
        // Stores the mode's class name, which SetUpGameModeOptions later strips of GameMode to
        // find the matching label.
        GamePrefs.Set(EnumGamePrefs.GameMode, GameModes[modeIndex].GetType().Name);
        // Recalculate UITable since we disabled it
        GameOptionPanel.GetComponent<UITable>().Reposition();
        CreateLevelEntries();
      }
    }
  }

  /// <summary>
  /// Tears down every spawned category block and spawns one per OptionCategory value below Count,
  /// so the rows follow the current mode's supported preferences. With CurrentPage 0 and PageCount
  /// 1 the label reads Page 1 of 1.
  /// </summary>
  private void ChangePage() {
    // Change the display text of our page panel
    PageCounterLabel.text = string.Format("Page {0} of {1}", (CurrentPage + 1), PageCount);
    // Hide all panels since we're changing the page
    GameOptionPanel.gameObject.SetActive(false);

    if (GameOptionCategories != null) {
      // Clean up and remove ALL categories
      foreach (var category in GameOptionCategories.Values) {
        if (category != null) {
          if (category.gameObject != null) {
            // Destroying a category also destroys its rows; a preference the current mode no
            // longer supports keeps its old GameOptionObject, which Unity compares equal to null
            // once destroyed, so the null checks in LoadGameOptions and ResetToDefaults skip it.
            Destroy(category.gameObject);
          }
        }
      }
      GameOptionCategories.Clear();
    }

    for (int i = 0; i < (int)OptionCategory.Count; i++) {
      SpawnGameOptionCategory((OptionCategory)i);
    }

    // Recalculate categories
    GameOptionPanel.GetComponent<UITable>().Reposition();
  }

  /// <summary>
  /// Checks the stored game name in order: blank or whitespace, the reserved NoGameName, then an
  /// existing save for a new game or a missing save for continue, then characters invalid in file
  /// names. The label shows the first failing check's message. For example, on the new-game screen
  /// a name whose folder under Saves/&lt;world&gt;/ already holds main.ttw fails uniqueness and
  /// shows GameNameDuplicate.
  /// </summary>
  public bool ValidateGameName() {
    string gameName = GamePrefs.GetString(EnumGamePrefs.GameName);
    string gameLevel = GamePrefs.GetString(EnumGamePrefs.GameWorld);

    // Check if the game name is valid
    bool isValidName = gameName.Trim().Length > 0;

    // Check if the game name is not the reserved name
    bool isNotReservedName = !gameName.Equals("NoGameName");

    // Check if there are not existing saved games
    bool isUnique = !File.Exists(Utils.GetGameDir("Saves") + "/" + gameLevel + "/" + gameName + "/main.ttw");
    // Both the computed Saves path and the current save directory are checked, so a clash in
    // either marks the name as taken.
    isUnique &= !File.Exists(GameUtils.GetSaveGameDir() + "/main.ttw");
    // Check if there are existing saved games
    bool isSaveGame = File.Exists(Utils.GetGameDir("Saves") + "/" + gameLevel + "/main.ttw");
    // For continue, a main.ttw directly in the world folder or in the current save directory
    // counts as an existing save.
    isSaveGame |= File.Exists(GameUtils.GetSaveGameDir() + "/main.ttw");

    // Check invalid characters in game name
    Regex invalidCharactersRegex = new Regex("[" + Regex.Escape(new string(Path.GetInvalidFileNameChars())) + "]+");
    bool hasInvalidChars = invalidCharactersRegex.IsMatch(gameName);

    UILabel duplicateTitle = DuplicateGameName.GetComponent<UILabel>();

    // Show duplicate title text if any condition failed
    if (!isValidName) {
      duplicateTitle.text = Localization.Get("GameNameInvalid", string.Empty);
    } else if (!isNotReservedName) {
      duplicateTitle.text = Localization.Get("GameNameReserved", string.Empty);
    } else if (IsNewGameScreen && !isUnique) {
      duplicateTitle.text = Localization.Get("GameNameDuplicate", string.Empty);
    } else if (!IsNewGameScreen && !isSaveGame) {
      duplicateTitle.text = "No Save File Found";
    } else if (hasInvalidChars) {
      duplicateTitle.text = "Filename has invalid characters";
    }
    // Only check if its valid if its valid.
    bool isValid = (isValidName && isNotReservedName && (IsNewGameScreen ? isUnique : isSaveGame) && !hasInvalidChars);
    // If its NOT valid, we want to show this field, otherwise we want to show the [world] selection text
    DuplicateGameName.gameObject.SetActive(!isValid);
    MultiGameOption.gameObject.SetActive(isValid);
    return isValid;
  }

  /// <summary>
  /// Flips visibility of the level list popup and sizes its container and both scroll bar sprites
  /// to fit. Height is childCount times cellHeight plus 2, clamped between one cell and 248; with a
  /// cell height of 40, five worlds give 202, ten give 402 clamped to 248, and none give 2 raised
  /// to 40.
  /// </summary>
  public void ToggleLevelList() {
    UIGrid LevelNameGrid = LevelList.gameObject.GetComponent<UIGrid>();
    LevelNameGrid.Reposition();
    LevelList.parent.parent.gameObject.SetActive(!LevelList.parent.parent.gameObject.activeSelf);
    UIPanel LevelListPanel = LevelList.parent.GetComponent<UIPanel>();
    UISprite LevelListContainer = LevelList.parent.parent.FindChild("ContainerSprite").GetComponent<UISprite>();
    LevelListContainer.height = (int)Mathf.Clamp(LevelNameGrid.transform.childCount * LevelNameGrid.cellHeight + 2, LevelNameGrid.cellHeight, 248);

    UIScrollBar scrollBar = LevelList.parent.parent.FindChild("NameListScrollBar").GetComponent<UIScrollBar>();
    scrollBar.transform.GetChild(0).GetComponent<UISprite>().height = LevelListContainer.height;
    scrollBar.transform.GetChild(1).GetComponent<UISprite>().height = LevelListContainer.height;
  }

  public void LevelChangedDelegate(string levelName) {
    LevelChanged(levelName);
  }

  protected void LevelChanged(GameObject levelListItem) {
    LevelChanged(levelListItem.GetComponent<UILabel>().text);
  }
  /// <summary>
  /// Ignores null, empty or unknown world names, so only keys of LevelNames take effect. On a match
  /// it moves the selection glow, closes the popup and labels the selector button, revalidates the
  /// game name, fills the level texts and starts loading the preview image asynchronously.
  /// </summary>
  protected void LevelChanged(string selectedItem) {
    if (selectedItem != null) {
      if (LevelList != null && LevelNames != null) {
        if (LevelNames.Count > 0 && selectedItem.Length > 0) {
          if (LevelNames.ContainsKey(selectedItem)) {
            // Must run before the Set below, since it looks up the list entry of the world that
            // was selected until now so its glow can be cleared.
            Transform levelBackground = LevelList.FindChild(GamePrefs.GetString(EnumGamePrefs.GameWorld));
            // The name is trimmed when stored, while the LevelNames lookups below use the
            // untrimmed text.
            GamePrefs.Set(EnumGamePrefs.GameWorld, selectedItem.Trim());
            Transform newBackground = LevelList.Find(GamePrefs.GetString(EnumGamePrefs.GameWorld));

            if (levelBackground != null) {
              Transform oldGlow = levelBackground.FindChild("SelectionGlow");
              if (oldGlow != null) {
                oldGlow.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0f);
              }
            }
            if (newBackground != null) {
              Transform newGlow = newBackground.FindChild("SelectionGlow");
              if (!newGlow.Equals(null)) {
                newGlow.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
              }
            }
            Transform levelListParent = LevelList.parent.parent;
            if (!levelListParent.Equals(null)) {
              levelListParent.gameObject.SetActive(false);
              (levelListParent.parent.FindChild("LevelSelectButton").FindChild("InputLabel").GetComponent<UILabel>()).text = selectedItem;
            }

            // Revalidation must follow the Set above, because the duplicate and save checks build
            // their paths from the stored world.
            bool isGameNameValid = ValidateGameName();
            LevelTitle.text = selectedItem;
            LevelInfo levelInfo = LevelNames[selectedItem];
            if (levelInfo.CustName != null) {
              LevelName.text = LevelNames[selectedItem].CustName;
            } else {
              LevelName.text = LevelNames[selectedItem].RealName;
            }
            LevelDescription.text = LevelNames[selectedItem].Description;

            // Preview path is Saves/<world>/preview.jpg under the game directory, read through a
            // file URL.
            string url = "file://" + Utils.GetGameDir("Saves") + "/" + selectedItem + "/preview.jpg";
            StartCoroutine(RefreshPreviewImageCoRoutine(url));
          }
        }
      }
    }
  }

  /// <summary>
  /// Polls the WWW request until it finishes, then uses the downloaded texture when there was no
  /// error and noPreviewImage otherwise; the request is disposed on both paths.
  /// </summary>
  private IEnumerator RefreshPreviewImageCoRoutine(string url) {
    WWW preview = new WWW(url);
    while (!preview.isDone) {
      yield return new WaitForSeconds(Time.deltaTime);
    }
    if (preview != null) {
      if (preview.error == null) {
        levelPreview.mainTexture = preview.texture;
        preview.Dispose();
        yield break;
      }
    }
    levelPreview.mainTexture = noPreviewImage;
    preview.Dispose();
    yield break;
  }

  /// <summary>
  /// Rebuilds the dropdown labels and the parallel GameModes list from GameMode.AvailGameModes,
  /// then selects the stored mode if its label is present. The stored pref holds a class name, so
  /// removing GameMode turns, say, GameModeSurvival into Survival before localizing it for the
  /// lookup. With no match, the dropdown value and CurrentGameMode stay as they were.
  /// </summary>
  protected void SetUpGameModeOptions() {
    GameModeList.items.Clear();
    GameModes.Clear();

    foreach (GameMode gameMode in GameMode.AvailGameModes) {
      this.GameModeList.items.Add(Localization.Get(gameMode.GetName(), string.Empty));
      this.GameModes.Add(gameMode);
    }

    if (GameModeList.items.Contains(Localization.Get(GamePrefs.GetString(EnumGamePrefs.GameMode).Replace("GameMode", ""), string.Empty))) {
      int index = GameModeList.items.IndexOf(Localization.Get(
        GamePrefs.GetString(EnumGamePrefs.GameMode).Replace("GameMode", ""), string.Empty));
      GameModeList.value = GameModeList.items[index];
      this.CurrentGameMode = GameModes[index];
    }
  }

  /// <summary>
  /// Writes only the preferences registered in GameOptions to serverconfig.xml in the current save
  /// directory, so other preferences are left out of that file.
  /// </summary>
  public void SaveGameOptions() {
    string configPath = GameUtils.GetSaveGameDir() + "/serverconfig.xml";

    List<EnumGamePrefs> gamePrefs = new List<EnumGamePrefs>();
    foreach (EnumGamePrefs enumGamePrefs in GameOptions.Keys) {
      gamePrefs.Add(enumGamePrefs);
    }

    GamePrefs.Instance.Save(configPath, gamePrefs);
  }

  /// <summary>
  /// Loads serverconfig.xml from the current save directory into GamePrefs, then calls
  /// SetDefaultValue on each row that currently exists; entries without a row are skipped.
  /// </summary>
  public void LoadGameOptions() {
    GamePrefs.Instance.Load(GameUtils.GetSaveGameDir() + "/serverconfig.xml");

    foreach (EnumGamePrefs enumGamePrefs in GameOptions.Keys) {
      MonoGameOptionRow monoGameOptionRow;
       GameOptionInfo gameOptionInfo = GameOptions[enumGamePrefs];
      if (gameOptionInfo.GameOptionObject != null) {
        monoGameOptionRow = GameOptions[enumGamePrefs].GameOptionObject.GetComponent<MonoGameOptionRow>();
        monoGameOptionRow.SetDefaultValue();

      }
    }
  }

  /// <summary>
  /// Expects fields in the order game name, world name, mode label, legacy flag text, as built in
  /// CreateSaveGameListObjects. The legacy flag, produced by bool.ToString, chooses
  /// GameUtils.GetOldSaveGameDir as the save directory override or clears it.
  /// </summary>
  protected void SelectedSaveGameChanged(string[] selectedItemInfo) {
    if (lastLevelSelect == selectedItemInfo[0] + selectedItemInfo[1]) {
      return;
    }

    // This is the selection order of columns in the spawned ListView
    lastLevelSelect = selectedItemInfo[0] + selectedItemInfo[1];
    GameModeChanged(selectedItemInfo[2]);
    LevelChanged(selectedItemInfo[1]);
    // Name and world are stored after LevelChanged, so the validation LevelChanged performs still
    // sees the previously stored game name.
    GamePrefs.Set(EnumGamePrefs.GameName, selectedItemInfo[0].Trim());
    GamePrefs.Set(EnumGamePrefs.GameWorld, selectedItemInfo[1].Trim());
    LevelName.text = selectedItemInfo[0].Trim();
    if (bool.Parse(selectedItemInfo[3])) {
      GameUtils.SetOverrideSaveGameDir(GameUtils.GetOldSaveGameDir());
    } else {
      GameUtils.SetOverrideSaveGameDir(null);
    }
    // The first load fills GamePrefs from this save's serverconfig.xml before the rows are
    // rebuilt; the rebuild discards the old rows, and the second load refreshes the newly spawned
    // ones.
    LoadGameOptions();
    SetupGameOptions();
    SetUpGameModeOptions();
    ChangePage();
    LoadGameOptions();
    // Re-Enable game options since we have found game prefs
    transform.parent.FindInChilds("Multiplayer").gameObject.SetActive(true);
  }

  /// <summary>
  /// Scans two roots laid out as root/world/game/main.ttw: the Saves game directory, whose entries
  /// are marked legacy, and the folder named by the SaveGameFolder preference, whose entries are
  /// not. Game folders whose name contains dedi are skipped. Each save's active mode ID is matched
  /// against the available modes, falling back to the GameModeUnknown label. An exception for one
  /// file is logged and that save left out.
  /// </summary>
  public void SetUpSaveGameList() {
    DirectoryInfo directoryInfo = new DirectoryInfo(Utils.GetGameDir("Saves"));
    // A missing Saves directory gives an empty array, so the first scan adds nothing.
    DirectoryInfo[] directories = directoryInfo.Exists ? directoryInfo.GetDirectories() : new DirectoryInfo[0];
    for (int i = 0; i < this.SaveGameList.childCount; i++) {
      Destroy(SaveGameList.GetChild(i).gameObject);
    }
    SaveGames.Clear();
    
    // Stays true throughout, so every save from this first root is flagged legacy.
    bool isLegacySave = true;
    foreach (DirectoryInfo di in directories) {
      string worldDir = di.FullName + "/";
      if (Directory.Exists(worldDir)) {
        List<DirectoryInfo> list = new List<DirectoryInfo>();
        list.AddRange(new DirectoryInfo(worldDir).GetDirectories());
        DirectoryInfo[] gameDirs = new DirectoryInfo(worldDir).GetDirectories();
        foreach (DirectoryInfo gameDir in gameDirs) {
          if (gameDir.Name.Contains("dedi")) {
            continue;
          }
          string worldStateFile = gameDir.FullName + "/main.ttw";
          if (File.Exists(worldStateFile)) {
            try {
              WorldState worldState = new WorldState();
              bool success = worldState.Load(worldStateFile);
              string gameModeName = string.Empty;
              foreach (GameMode gameMode in GameMode.AvailGameModes) {
                if (worldState.activeGameMode == gameMode.GetID()) {
                  gameModeName = Localization.Get(gameMode.ToString().Replace("GameMode", ""), string.Empty);
                }
              }
              if (gameModeName.Length < 1) {
                gameModeName = Localization.Get("GameModeUnknown", string.Empty);
              }
              SaveGameFolder saveGameFolder = default(SaveGameFolder);
              saveGameFolder.GameName = gameDir.Name;
              saveGameFolder.WorldName = di.Name;
              saveGameFolder.GameModeName = gameModeName;
              // Last write time in UTC of main.ttw, used for newest-first ordering and for the
              // displayed date and time.
              saveGameFolder.Time = File.GetLastWriteTimeUtc(worldStateFile);
              saveGameFolder.IsLegacySave = isLegacySave;
              SaveGames.Add(saveGameFolder);
            } catch (Exception ex) {
              Log.Warning("Could not load game info from file " + worldStateFile + ": " + ex.Message);
            }
          }
        }
      }
    }

    // Unlike the first root, this one is only scanned when the directory exists.
    if (Directory.Exists(GamePrefs.GetString(EnumGamePrefs.SaveGameFolder))) {
      directoryInfo = new DirectoryInfo(GamePrefs.GetString(EnumGamePrefs.SaveGameFolder));
      directories = directoryInfo.GetDirectories();
      foreach (DirectoryInfo di in directories) {
        string worldDir = di.FullName;
        if (Directory.Exists(worldDir)) {
          List<DirectoryInfo> list = new List<DirectoryInfo>();
          list.AddRange(new DirectoryInfo(worldDir).GetDirectories());
          DirectoryInfo[] gameDirs = new DirectoryInfo(worldDir).GetDirectories();
          foreach (DirectoryInfo gameDir in gameDirs) {
            if (gameDir.Name.Contains("dedi")) {
              continue;
            }
            string worldStateFile = gameDir.FullName + "/main.ttw";
            if (File.Exists(worldStateFile)) {
              try {
                WorldState worldState = new WorldState();
                bool success = worldState.Load(worldStateFile);
                string gameModeName = string.Empty;
                foreach (GameMode gameMode in GameMode.AvailGameModes) {
                  if (worldState.activeGameMode == gameMode.GetID()) {
                    gameModeName = Localization.Get(gameMode.ToString().Replace("GameMode", ""), string.Empty);
                  }
                }
                if (gameModeName.Length < 1) {
                  gameModeName = Localization.Get("GameModeUnknown", string.Empty);
                }
                SaveGameFolder saveGameFolder = default(SaveGameFolder);
                saveGameFolder.GameName = gameDir.Name;
                saveGameFolder.WorldName = di.Name;
                saveGameFolder.GameModeName = gameModeName;
                saveGameFolder.Time = File.GetLastWriteTimeUtc(worldStateFile);
                saveGameFolder.IsLegacySave = false;
                SaveGames.Add(saveGameFolder);
              } catch (Exception ex) {
                Log.Warning("Could not load game info from file " + worldStateFile + ": " + ex.Message);
              }
            }
          }
        }
      }
    }
    CreateSaveGameListObjects();
  }

  /// <summary>
  /// Sorts saves newest first and adds one row each under SaveGameList. The first row, the newest
  /// save, is applied through SelectedSaveGameChanged and then sent OnClick, so the continue screen
  /// opens with it selected; an empty list creates no rows and selects nothing.
  /// </summary>
  protected void CreateSaveGameListObjects() {
    List<SaveGameFolder> list = new List<SaveGameFolder>();
    // OrderByDescending is a stable sort, so saves with equal times keep their scan order.
    list.AddRange(SaveGames.OrderByDescending(x => x.Time).ToArray());

    for (int i = 0; i < list.Count; i++) {
      GameObject row = Instantiate(SaveGameListItem);
      row.transform.parent = this.SaveGameList;
      row.transform.localScale = Vector3.one;
      row.transform.localPosition = new Vector3(0f, 0f, -6f);

      SaveGameRowMono saveGameRowMono = row.GetComponent<SaveGameRowMono>();

      //This is the selection order of columns in the spawned ListView
      saveGameRowMono.SetData(list[i].GameName, list[i].Time.ToShortDateString(), list[i].WorldName, list[i].Time.ToShortTimeString(), list[i].GameModeName, list[i].IsLegacySave);

      if (i == 0) {
        string[] saveInfo = {
          list[i].GameName,
          list[i].WorldName,
          list[i].GameModeName,
          list[i].IsLegacySave.ToString(),
        };

        SelectedSaveGameChanged(saveInfo);
        row.SendMessage("OnClick");
      }
    }
    refreshSaveGames = true;
  }

  /// <summary>
  /// Registers a textbox option with one empty value key and value; its description key is the
  /// title key plus ToolTip.
  /// </summary>
  protected void CreateGameOptionString(EnumGamePrefs gamePref, OptionCategory category, string titleKey,
      bool isStatic) {
      GameOptionInfo gameOptionInfo = default(GameOptionInfo);
      gameOptionInfo.GamePref = gamePref;
      gameOptionInfo.ValueType = GOValueType.String;
      gameOptionInfo.TitleKey = titleKey;
      gameOptionInfo.IsStatic = isStatic;
      gameOptionInfo.InputType = GOInputType.Textbox;
      gameOptionInfo.DescriptionKey = string.Format("{0}ToolTip", titleKey);
      gameOptionInfo.Category = category;
      gameOptionInfo.ValueKeys = new string[] { string.Empty };
      gameOptionInfo.Values = new object[] { string.Empty };
      gameOptionInfo.IsCustomControl = false;
      this.GameOptions.Add(gamePref, gameOptionInfo);
  }

  /// <summary>
  /// Registers a two-choice dropdown; falseKey is stored first so each label index matches its
  /// value index, 0 for false and 1 for true.
  /// </summary>
  protected void CreateGameOptionBool(EnumGamePrefs gamePref, OptionCategory category, string titleKey,
      bool isStatic, string trueKey, string falseKey, EnumGamePrefs[] switchGameOptions) {
      GameOptionInfo gameOptionInfo = default(GameOptionInfo);
      gameOptionInfo.GamePref = gamePref;
      gameOptionInfo.ValueType = GOValueType.Bool;
      gameOptionInfo.TitleKey = titleKey;
      gameOptionInfo.IsStatic = isStatic;
      gameOptionInfo.InputType = GOInputType.Dropdown;
      gameOptionInfo.DescriptionKey = string.Format("{0}ToolTip", titleKey);
      gameOptionInfo.Category = category;
      gameOptionInfo.ValueKeys = new string[]
      {
        falseKey,
        trueKey
      };
      gameOptionInfo.Values = new object[]
      {
        false,
        true
      };
      gameOptionInfo.IsCustomControl = false;
      this.GameOptions.Add(gamePref, gameOptionInfo);
  }

  /// <summary>
  /// Registers a dropdown of the given values under one value key shared by all of them; the
  /// description key is the title key plus ToolTip.
  /// </summary>
  protected void CreateGameOptionInt(EnumGamePrefs gamePref, OptionCategory category, string titleKey,
      bool isStatic, string goValueKey, object[] values) {

      GameOptionInfo gameOptionInfo = default(GameOptionInfo);
      gameOptionInfo.GamePref = gamePref;
      gameOptionInfo.ValueType = GOValueType.Int;
      gameOptionInfo.TitleKey = titleKey;
      gameOptionInfo.IsStatic = isStatic;
      gameOptionInfo.InputType = GOInputType.Dropdown;
      gameOptionInfo.DescriptionKey = string.Format("{0}ToolTip", titleKey);
      gameOptionInfo.Category = category;
      gameOptionInfo.ValueKeys = new string[] { goValueKey };
      gameOptionInfo.Values = values;
      gameOptionInfo.IsCustomControl = false;
      this.GameOptions.Add(gamePref, gameOptionInfo);

  }

  /// <summary>
  /// Unlike the other helpers, takes the description key directly, leaves Values null and marks the
  /// entry as a custom control, so the value keys alone describe the choices.
  /// </summary>
  protected void CreateGameOptionCustom(EnumGamePrefs gamePref, GOValueType valueType, OptionCategory category,
      string titleKey, bool isStatic, GOInputType inputType, string descriptionKey, string[] valueKeys) {
      GameOptionInfo gameOptionInfo = default(GameOptionInfo);
      gameOptionInfo.GamePref = gamePref;
      gameOptionInfo.ValueType = valueType;
      gameOptionInfo.TitleKey = titleKey;
      gameOptionInfo.IsStatic = isStatic;
      gameOptionInfo.InputType = inputType;
      gameOptionInfo.DescriptionKey = descriptionKey;
      gameOptionInfo.ValueKeys = valueKeys;
      gameOptionInfo.Category = category;
      gameOptionInfo.IsCustomControl = true;
      this.GameOptions.Add(gamePref, gameOptionInfo);
  }

  /// <summary>
  /// The mode resets GamePrefs first, then each existing row is asked to SetDefaultValue; rows that
  /// were never spawned are skipped.
  /// </summary>
  public void ResetToDefaults() {
    CurrentGameMode.ResetGamePrefs();
    foreach (GameOptionInfo gameOptionInfo in GameOptions.Values) {
        if (gameOptionInfo.GameOptionObject != null) {
          MonoGameOptionRow optionRow = gameOptionInfo.GameOptionObject.GetComponent<MonoGameOptionRow>();
          if (optionRow != null) {
            optionRow.SetDefaultValue();
          }
        }
    }
  }

  /// <summary>
  /// Deactivates the row for a preference; does nothing when the preference is not registered or no
  /// row exists.
  /// </summary>
  protected void HideGameOption(EnumGamePrefs gamePref) {
    GameOptionInfo gameOption;
    if (!GameOptions.ContainsKey(gamePref)) {
      return;
    }
    gameOption = GameOptions[gamePref];
    if (gameOption.GameOptionObject != null) {
      GameOptions[gamePref].GameOptionObject.SetActive(false);
    }
  }

  /// <summary>
  /// Creates one category block under the option panel and spawns a row into it for each preference
  /// the current mode supports that is registered with this category. A category already in
  /// GameOptionCategories is left alone, which is why ChangePage clears the map first.
  /// </summary>
  protected void SpawnGameOptionCategory(OptionCategory category) {
    if (GameOptionCategories.ContainsKey(category)) {
      return;
    }

    var spawnedObject = Instantiate(GameOption);
    spawnedObject.transform.parent = GameOptionPanel;
    spawnedObject.transform.localPosition = Vector3.zero;
    spawnedObject.transform.localRotation = Quaternion.identity;
    spawnedObject.transform.localScale = Vector3.one;

    var spawnedCategory = spawnedObject.GetComponent<MonoGameOptionCategory>();
    spawnedCategory.SetCategory(category);

    object[,] supportedGamePrefsInfo = CurrentGameMode.GetSupportedGamePrefsInfo();
    int prefCount = supportedGamePrefsInfo.GetLength(0);
    CurrentSupportedPrefs = new EnumGamePrefs[prefCount];
    for (int i = 0; i < prefCount; i++) {
      EnumGamePrefs enumGamePrefs = (EnumGamePrefs)(int)supportedGamePrefsInfo[i, 0];
      if (GameOptions.ContainsKey(enumGamePrefs)) {
        GameOptionInfo gameOptionInfo;
        // Category is matched per preference, so a supported preference registered under another
        // category waits for that category's call.
        if (GameOptions[enumGamePrefs].Category.Equals(category)) {
          gameOptionInfo = GameOptions[enumGamePrefs];
          gameOptionInfo.GameOptionObject = spawnedCategory.SpawnGameOption(gameOptionInfo.GamePref, gameOptionInfo,
             IsNewGameScreen, MultiGameOption, this);
          // GameOptionInfo is a struct, so the row reference is written back through the indexer;
          // without this the entry would keep its old GameOptionObject.
          GameOptions[enumGamePrefs] = gameOptionInfo;
        }
      }
    }
    GameOptionCategories.Add(category, spawnedCategory);

    // Recalculate categories
    GameOptionPanel.GetComponent<UITable>().Reposition();
  }

  /// <summary>
  /// Creates a single row directly under the option panel and copies the registered metadata and
  /// the shared description labels onto it. The entry's GameOptionObject is replaced by the new row
  /// before Init and SetDefaultValue run.
  /// </summary>
  protected void SpawnGameOption(EnumGamePrefs gamePref) {
    if (!GameOptions.ContainsKey(gamePref)) {
      return;
    }

    // Show the existing game option object, if any.
    if (GameOptions[gamePref].GameOptionObject != null) {
      GameOptions[gamePref].GameOptionObject.SetActive(true);
    }

    var spawnedObject = Instantiate(GameOption);
    spawnedObject.transform.parent = GameOptionPanel;
    spawnedObject.transform.localPosition = Vector3.zero;
    spawnedObject.transform.localRotation = Quaternion.identity;
    spawnedObject.transform.localScale = Vector3.one;

    GameOptionInfo gameOptionInfo = GameOptions[gamePref];

    var spawnedOption = spawnedObject.GetComponent<MonoGameOptionRow>();
    spawnedOption.GameOption = gameOptionInfo.GamePref;
    spawnedOption.ValueType = gameOptionInfo.ValueType;
    spawnedOption.TitleLocalizationKey = gameOptionInfo.TitleKey;
    spawnedOption.IsStatic = gameOptionInfo.IsStatic;
    spawnedOption.InputType = gameOptionInfo.InputType;
    spawnedOption.DescriptionLocalizationKey = gameOptionInfo.DescriptionKey;
    spawnedOption.ValueLocalizationKeys = gameOptionInfo.ValueKeys;
    spawnedOption.Values = gameOptionInfo.Values;
    spawnedOption.IsCustomControl = gameOptionInfo.IsCustomControl;
    spawnedOption.DescriptionTitle = this.DescriptionTitle;
    spawnedOption.DescriptionContent = this.DescriptionContent;
    spawnedOption.Category = gameOptionInfo.Category;
    gameOptionInfo.GameOptionObject = spawnedOption.gameObject;
    GameOptions[gamePref] = gameOptionInfo;
    spawnedOption.Init(IsNewGameScreen, MultiGameOption, this);
    spawnedOption.SetDefaultValue();
  }

  public void ScrollToBottom() {
    // On the vertical scroll bar, value 1 is the bottom and 0 the top.
    draggablePanel.verticalScrollBar.value = 1f;
  }

  public void ScrollToTop() {
    draggablePanel.verticalScrollBar.value = 0f;
  }

  public UIDraggablePanel GetScrollingPanel() {
    return draggablePanel;
  }

  /// <summary>
  /// Counts categories whose IsShowing returns true and scrolls to the top only when none are
  /// showing; otherwise the position is kept.
  /// </summary>
  public void ResetScroll() {
    int numCategoriesShown = 0;

    foreach (MonoGameOptionCategory gameOptionCategory in GameOptionCategories.Values) {
      numCategoriesShown += (gameOptionCategory.IsShowing()) ? 1 : 0;
    }

    if (numCategoriesShown == 0) {
      ScrollToTop();
    }
  }
}
