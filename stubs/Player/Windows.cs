// Plays the engine's part: the NGUI windows of the game's scenes, as the scene files would hold them.
/// <summary>
/// The scene text (read by Scenes.Load) of the NGUI root and its windows "Wdw" + EnumNGUIWindow
/// name, with the children and widgets the windows' scripts look up, and of the prefabs that the
/// scripts copy (under the inactive root "Prefabs").
/// </summary>
public static class Windows
{
	public const string Text = @"
NGUI | UIRoot NGUIWindowManager{NGuiInvGridLootContainer=@NGUI/WdwLootContainer/LootGrid;NGuiUpperBackpack=@NGUI/WdwBag/BagGrid}
NGUI/DragAndDropItemRoot | NGuiDragAndDropItemRoot{UIRootTransform=@NGUI}
NGUI/Tooltip | UILabel NGuiTooltip
NGUI/UI_Main/MainMenu_LOGO
NGUI/InfoPopup | UIPanel TweenAlpha NGuiWdwInfoPopup{uiHeader=@NGUI/InfoPopup/Header;uiContent=@NGUI/InfoPopup/Content;uiBackground=@NGUI/InfoPopup/Background;uiDivider=@NGUI/InfoPopup/Divider;uiRoot=@NGUI}
NGUI/InfoPopup/Header | UILabel
NGUI/InfoPopup/Content | UILabel
NGUI/InfoPopup/Background | UISprite
NGUI/InfoPopup/Divider | UISprite

# The start's windows.
NGUI/WdwMainMenuBackground | UIPanel
NGUI/WdwMainMenuBackground/-Logo | UISprite
NGUI/WdwVersion | UILabel
NGUI/WdwLoading | UILabel
NGUI/WdwTooltipLine | UILabel

NGUI/WdwTitleMenu | NGuiWdwTitleMenu{Logo=@NGUI/WdwMainMenuBackground/Logo}
NGUI/WdwTitleMenu/BTN_NewGame | UIButton NGuiButtonOnClickHandler
NGUI/WdwTitleMenu/BTN_ContinueGame | UIButton NGuiButtonOnClickHandler
NGUI/WdwTitleMenu/BTN_LoadGame | UIButton NGuiButtonOnClickHandler
NGUI/WdwTitleMenu/BTN_CreateWorld | UIButton NGuiButtonOnClickHandler
NGUI/WdwTitleMenu/BTN_QuitGame | UIButton NGuiButtonOnClickHandler
NGUI/WdwTitleMenu/BTN_Credits | UIButton NGuiButtonOnClickHandler
NGUI/WdwTitleMenu/BTN_Options | UIButton NGuiButtonOnClickHandler

NGUI/WdwAccountSteam | NGuiWdwAccountSteam
NGUI/WdwAccountSteam/lbl_Result | UILabel
NGUI/WdwAccountSteam/btn_Retry | UIButton NGuiButtonOnClickHandler
NGUI/WdwAccountSteam/btn_Quit | UIButton NGuiButtonOnClickHandler
NGUI/WdwAccount

NGUI/WdwCheckingVersion | NGuiWdwCheckingVersion
NGUI/WdwCheckingVersion/ButtonOK | UIButton NGuiButtonOnClickHandler
NGUI/WdwCheckingVersion/ButtonURL | UIButton NGuiButtonWWW
NGUI/WdwCheckingVersion/LabelActualVersion | UILabel

NGUI/WdwCredits | NGuiWdwCredits{CreditInfoHeader=@Prefabs/CreditHeader;CreditInfoRow=@Prefabs/CreditRow}
NGUI/WdwCredits/ButtonBack | UIButton NGuiButtonOnClickHandler
NGUI/WdwCredits/Table | UITable
Prefabs/CreditHeader | UILabel
Prefabs/CreditRow/Name | UILabel
Prefabs/CreditRow/Contribution | UILabel
Prefabs/CreditRow/CenterText | UILabel

# Options.
NGUI/WdwOptionsSelect | NGuiWdwOptionsSelect
NGUI/WdwOptionsSelect/buttonGraphics_optionsMenu | UIButton NGuiButtonOnClickHandler
NGUI/WdwOptionsSelect/buttonSound_optionsMenu | UIButton NGuiButtonOnClickHandler
NGUI/WdwOptionsSelect/buttonControls_optionsMenu | UIButton NGuiButtonOnClickHandler
NGUI/WdwOptionsSelect/buttonPlayer_optionsMenu | UIButton NGuiButtonOnClickHandler
NGUI/WdwOptionsSelect/buttonLogOut_optionsMenu | UIButton NGuiButtonOnClickHandler
NGUI/WdwOptionsSelect/buttonReturn_mainMenu | UIButton NGuiButtonOnClickHandler

NGUI/WdwOptionsAudio | NGuiWdwOptionsAudio
NGUI/WdwOptionsAudio/pnl_Bottom_Middle/btn_Back | UIButton NGuiButtonOnClickHandler
NGUI/WdwOptionsAudio/pnl_Bottom_Middle/btn_Cancel | UIButton NGuiButtonOnClickHandler
NGUI/WdwOptionsAudio/Buttons/btn_Apply | UIButton NGuiButtonOnClickHandler
NGUI/WdwOptionsAudio/Buttons/btn_Defaults | UIButton NGuiButtonOnClickHandler
NGUI/WdwOptionsAudio/pnl_Body/pnl_Settings/pnl_Volume/lbl_OverallAudioValue | UILabel
NGUI/WdwOptionsAudio/pnl_Body/pnl_Settings/pnl_Volume/lbl_AmbientValue | UILabel
NGUI/WdwOptionsAudio/pnl_Body/pnl_Settings/pnl_Volume/lbl_MusicValue | UILabel
NGUI/WdwOptionsAudio/pnl_Body/pnl_Settings/pnl_Volume/lbl_MicrophoneValue | UILabel
NGUI/WdwOptionsAudio/pnl_Body/pnl_Settings/pnl_Volume/lbl_VoiceValue | UILabel
NGUI/WdwOptionsAudio/pnl_Body/pnl_Settings/pnl_Volume/sld_OverallAudio | UISlider BoxCollider
NGUI/WdwOptionsAudio/pnl_Body/pnl_Settings/pnl_Volume/sld_Ambient | UISlider BoxCollider
NGUI/WdwOptionsAudio/pnl_Body/pnl_Settings/pnl_Volume/sld_Music | UISlider BoxCollider
NGUI/WdwOptionsAudio/pnl_Body/pnl_Settings/pnl_Volume/sld_Microphone | UISlider{thumb=@NGUI/WdwOptionsAudio/pnl_Body/pnl_Settings/pnl_Volume/sld_Microphone/Thumb} BoxCollider
NGUI/WdwOptionsAudio/pnl_Body/pnl_Settings/pnl_Volume/sld_Microphone/Thumb | UISprite
NGUI/WdwOptionsAudio/pnl_Body/pnl_Settings/pnl_Volume/sld_Voice | UISlider{thumb=@NGUI/WdwOptionsAudio/pnl_Body/pnl_Settings/pnl_Volume/sld_Voice/Thumb} BoxCollider
NGUI/WdwOptionsAudio/pnl_Body/pnl_Settings/pnl_Volume/sld_Voice/Thumb | UISprite
NGUI/WdwOptionsAudio/pnl_Body/pnl_Settings/pnl_Misc/sld_Voice | UICheckbox BoxCollider UIButton

NGUI/WdwOptionsGraphics | NGuiWdwOptionsGraphics

NGUI/WdwOptionsControls | NGuiWdwOptionsControls
NGUI/WdwOptionsControls/LabelRebindPrimary | UILabel UIButton NGuiButtonOnClickHandler
NGUI/WdwOptionsControls/LabelApply | UIButton NGuiButtonOnClickHandler
NGUI/WdwOptionsControls/LabelCancel | UIButton NGuiButtonOnClickHandler
NGUI/WdwOptionsControls/LabelReset | UIButton NGuiButtonOnClickHandler
NGUI/WdwOptionsControls/LabelCotrollerSettings | UIButton NGuiButtonOnClickHandler
NGUI/WdwOptionsControls/LabelBackFromControllerSettings | UIButton NGuiButtonOnClickHandler
NGUI/WdwOptionsControls/TextSlideMouseSensitivity | UILabel
NGUI/WdwOptionsControls/SliderMouseSensitivity | UISlider
NGUI/WdwOptionsControls/CheckboxInvertMosue | UICheckbox
NGUI/WdwOptionsControls/CheckboxController | UICheckbox
NGUI/WdwOptionsControls/Bindings | UIGrid
NGUI/WdwOptionsControls/Bindings/-EntryBinding/LabelBindingName | UILabel
NGUI/WdwOptionsControls/Bindings/EntryBinding/ButtonBinding | UIButton NGuiButtonOnClickHandler
NGUI/WdwOptionsControls/Bindings/EntryBinding/ButtonBinding/Label | UILabel
NGUI/WdwOptionsControls/Bindings/-EntryBindingKebap/LabelBindingName | UILabel
NGUI/WdwOptionsControls/Bindings/EntryBindingKebap/ButtonBinding | UIButton NGuiButtonOnClickHandler
NGUI/WdwOptionsControls/Bindings/EntryBindingKebap/ButtonBinding/Label | UILabel
NGUI/WdwOptionsControls/-popupConfirmApply/TextApplyingWithInputType | UILabel
NGUI/WdwOptionsControls/popupConfirmApply/CurrentInputType | UILabel

NGUI/WdwOptionsNetwork
NGUI/WdwOptionsPlayer | NGuiWdwOptionsPlayer{profileList=@NGUI/WdwOptionsPlayer/ProfileList}
NGUI/WdwOptionsPlayer/buttonReturn_mainMenu | UIButton NGuiButtonOnClickHandler
NGUI/WdwOptionsPlayer/buttonCreateProfile | UIButton NGuiButtonOnClickHandler
NGUI/WdwOptionsPlayer/buttonDeleteProfile | UIButton NGuiButtonOnClickHandler
NGUI/WdwOptionsPlayer/-loadingBar/buttonDeleteProfile | UIButton NGuiButtonOnClickHandler
NGUI/WdwOptionsPlayer/loadingBar/buttonNo_DeleteProfile | UIButton NGuiButtonOnClickHandler
NGUI/WdwOptionsPlayer/buttonEditProfile | UIButton NGuiButtonOnClickHandler
NGUI/WdwOptionsPlayer/buttonEditProfileMain | UIButton NGuiButtonOnClickHandler
NGUI/WdwOptionsPlayer/ProfileList | NGuiListProfiles{prefabListItem=@Prefabs/ListItem;OnSelectedEventReceiver=@NGUI/WdwOptionsPlayer;OnSelectedEventReceiverMethodName=OnListSelected}
NGUI/WdwOptionsPlayer/ProfileList/SelectableItems/Items | UIGrid

NGUI/WdwProfileCreator | NGuiWdwProfileCreator{customization=@NGUI/WdwProfileCreator/Customization;uiInputProfileName=@NGUI/WdwProfileCreator/CharacterCreation/InputName;HideMenuItems=@NGUI/UI_Main/MainMenu_LOGO}
NGUI/WdwProfileCreator/-Customization | UMACustomization{btnHead=@NGUI/WdwProfileCreator/Tabs/Head;btnBody=@NGUI/WdwProfileCreator/Tabs/Body;cameraTrack=@NGUI/WdwProfileCreator/Preview;sliderPrefab=@Prefabs/UmaSlider;colorPickerPrefab=@Prefabs/UmaColorPicker;extrasPickerPrefab=@Prefabs/UmaExtrasPicker}
NGUI/WdwProfileCreator/Tabs/Head | UISprite BoxCollider UIButton NGuiButtonOnClickHandler
NGUI/WdwProfileCreator/Tabs/Body | UISprite BoxCollider UIButton NGuiButtonOnClickHandler
NGUI/WdwProfileCreator/Preview | Camera CameraTrack
Prefabs/UmaSlider | UISlider BoxCollider
Prefabs/UmaSlider/3D Text | UILabel
Prefabs/UmaSlider/UMACustomization.sliderLabel | UILabel
Prefabs/UmaColorPicker | UISprite BoxCollider NGuiColorPicker
Prefabs/UmaColorPicker/3D Text | UILabel
Prefabs/UmaExtrasPicker | BoxCollider NGuiExtrasSelector
Prefabs/UmaExtrasPicker/3D Text | UILabel
NGUI/WdwProfileCreator/CharacterCreation/buttonSave | UIButton NGuiButtonOnClickHandler
NGUI/WdwProfileCreator/CharacterCreation/buttonReturn_playerOptions | UIButton NGuiButtonOnClickHandler
NGUI/WdwProfileCreator/CharacterCreation/buttonRandomize | UIButton NGuiButtonOnClickHandler
NGUI/WdwProfileCreator/CharacterCreation/InputName | UIInput

# Games and worlds.
NGUI/WdwNewGame | NGuiWdwNewGame
NGUI/WdwNewGame/btn_Start | UIButton NGuiButtonOnClickHandler
NGUI/WdwNewGame/btn_Back | UIButton NGuiButtonOnClickHandler
NGUI/WdwNewGame/Buttons/btn_Defaults | UIButton NGuiButtonOnClickHandler
NGUI/WdwNewGame/Primary_Panel/Multiplayer
NGUI/WdwNewGame/Primary_Panel/DoubleOptionNavigation | UILabel
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options | MonoGameOptionPanel{IsNewGameScreen=true;GameOption=@Prefabs/OptionCategory;LevelTitle=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/LevelTitle;GameModeList=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/GameModeList;levelPreview=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/LevelPreview;LevelList=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/Levels/LevelListContainer/LevelListPanel/LevelList;DuplicateGameName=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/DuplicateGameName;SaveGameList=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/SaveGames/SaveGameList;LevelListItem=@Prefabs/LevelListItem;SaveGameListItem=@Prefabs/SaveGameRow;DescriptionTitle=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/Description/Title;DescriptionContent=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/Description/Content;LevelName=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/LevelName;LevelDescription=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/LevelDescription;GameModeOption=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/GameModeOption;GameNameOption=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/GameNameOption;GameWorldOption=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/GameWorldOption;NewSection=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/NewSection;ContinueSection=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/ContinueSection;draggablePanel=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/Options}
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/Options | UIDraggablePanel
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/Options/GameOptionPanel | UITable
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/Levels/LevelSelectButton/InputLabel | UILabel
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/Levels/-LevelListContainer/ContainerSprite | UISprite
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/Levels/LevelListContainer/NameListScrollBar | UIScrollBar
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/Levels/LevelListContainer/NameListScrollBar/Background | UISprite
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/Levels/LevelListContainer/NameListScrollBar/Foreground | UISprite
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/Levels/LevelListContainer/LevelListPanel | UIPanel
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/Levels/LevelListContainer/LevelListPanel/LevelList | UIGrid
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/SaveGames | UIPanel
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/SaveGames/SaveGameList | UIGrid
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/DuplicateGameName | UILabel
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/LevelTitle | UILabel
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/LevelName | UILabel
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/LevelDescription | UILabel
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/LevelPreview | UITexture
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/GameModeList | UIPopupList{eventReceiver=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options;functionName=GameModeChanged}
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/Description/Title | UILabel
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/Description/Content | UILabel
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/NewSection
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/ContinueSection
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/GameNameOption | MonoGameOptionRow{GameOption=GameName;ValueType=String;InputType=Textbox;TitleLocalizationKey=xuiGameName;ValueLocalizationKeys=;textBox=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/GameNameOption/Input/Field;title=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/GameNameOption/Title;DescriptionTitle=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/Description/Title;DescriptionContent=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/Description/Content}
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/GameNameOption/Title | UILabel
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/GameNameOption/Input/Field | UIInput
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/GameNameOption/Input/Field/Label | UILabel
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/GameWorldOption | MonoGameOptionRow{GameOption=GameWorld;ValueType=String;InputType=Textbox;TitleLocalizationKey=xuiWorld;ValueLocalizationKeys=;textBox=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/GameWorldOption/Input/Field;title=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/GameWorldOption/Title;DescriptionTitle=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/Description/Title;DescriptionContent=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/Description/Content}
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/GameWorldOption/Title | UILabel
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/GameWorldOption/Input/Field | UIInput
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/GameWorldOption/Input/Field/Label | UILabel
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/GameModeOption | MonoGameOptionRow{GameOption=GameMode;ValueType=String;InputType=Dropdown;TitleLocalizationKey=xuiGameMode;ValueLocalizationKeys=;dropdownList=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/GameModeOption/Popup/List;title=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/GameModeOption/Title;DescriptionTitle=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/Description/Title;DescriptionContent=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/Description/Content}
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/GameModeOption/Title | UILabel
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/GameModeOption/Popup/List | UIPopupList
NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options/GameModeOption/Popup/List/Label | UILabel

# A category of game options and one option row (the panels copy them).
Prefabs/OptionCategory | MonoGameOptionCategory{btnToggleCategory=@Prefabs/OptionCategory/Toggle;lblCategoryName=@Prefabs/OptionCategory/Name;uiGrid=@Prefabs/OptionCategory/Grid;GameOptionItemPrefab=@Prefabs/OptionRow}
Prefabs/OptionCategory/Toggle | UIButton NGuiButtonOnClickHandler
Prefabs/OptionCategory/Name | UILabel
Prefabs/OptionCategory/Grid | UIGrid
Prefabs/OptionRow | MonoGameOptionRow{dropdownList=@Prefabs/OptionRow/Popup/List;textBox=@Prefabs/OptionRow/Input/Field;title=@Prefabs/OptionRow/Title}
Prefabs/OptionRow/Title | UILabel
Prefabs/OptionRow/Popup/List | UIPopupList{eventReceiver=@Prefabs/OptionRow;functionName=OnSelectionChanged}
Prefabs/OptionRow/Popup/List/Label | UILabel
Prefabs/OptionRow/Input/Field | UIInput
Prefabs/OptionRow/Input/Field/Label | UILabel
Prefabs/LevelListItem | UILabel BoxCollider UIButtonMessage{target=@NGUI/WdwNewGame/Primary_Panel/pnl_Game_Options;functionName=LevelChanged}
Prefabs/LevelListItem/SelectionGlow | UISprite
Prefabs/LevelListItemContinue | UILabel BoxCollider UIButtonMessage{target=@NGUI/WdwContinueGame/OptionPanel;functionName=LevelChanged}
Prefabs/LevelListItemContinue/SelectionGlow | UISprite
Prefabs/SaveGameRow | BoxCollider UIButtonMessage{target=@Prefabs/SaveGameRow;functionName=SaveGameSelected} SaveGameRowMono{GameName=@Prefabs/SaveGameRow/GameName;GameDate=@Prefabs/SaveGameRow/GameDate;GameLevel=@Prefabs/SaveGameRow/GameLevel;GameTime=@Prefabs/SaveGameRow/GameTime}
Prefabs/SaveGameRow/Background | UISprite BoxCollider UIButtonMessage
Prefabs/SaveGameRow/GameName | UILabel
Prefabs/SaveGameRow/GameDate | UILabel
Prefabs/SaveGameRow/GameLevel | UILabel
Prefabs/SaveGameRow/GameTime | UILabel

NGUI/WdwContinueGame | NGuiWdwContinueGame
NGUI/WdwContinueGame/ButtonHost | UIButton NGuiButtonOnClickHandler
NGUI/WdwContinueGame/ButtonBack | UIButton NGuiButtonOnClickHandler
NGUI/WdwContinueGame/Delete | UIButton NGuiButtonOnClickHandler
NGUI/WdwContinueGame/-ConfirmStart/ButtonStart | UIButton NGuiButtonOnClickHandler
NGUI/WdwContinueGame/ConfirmStart/ButtonCancel | UIButton NGuiButtonOnClickHandler
NGUI/WdwContinueGame/ButtonPageDown | UIButton NGuiButtonOnClickHandler
NGUI/WdwContinueGame/ButtonPageUp | UIButton NGuiButtonOnClickHandler
NGUI/WdwContinueGame/Multiplayer
NGUI/WdwContinueGame/DoubleOptionNavigation | UILabel
NGUI/WdwContinueGame/OptionPanel | MonoGameOptionPanel{IsNewGameScreen=false;GameOption=@Prefabs/OptionCategory;LevelTitle=@NGUI/WdwContinueGame/OptionPanel/LevelTitle;GameModeList=@NGUI/WdwContinueGame/OptionPanel/GameModeList;levelPreview=@NGUI/WdwContinueGame/OptionPanel/LevelPreview;LevelList=@NGUI/WdwContinueGame/OptionPanel/Levels/LevelListContainer/LevelListPanel/LevelList;DuplicateGameName=@NGUI/WdwContinueGame/OptionPanel/DuplicateGameName;SaveGameList=@NGUI/WdwContinueGame/OptionPanel/SaveGames/SaveGameList;LevelListItem=@Prefabs/LevelListItemContinue;SaveGameListItem=@Prefabs/SaveGameRow;DescriptionTitle=@NGUI/WdwContinueGame/OptionPanel/Description/Title;DescriptionContent=@NGUI/WdwContinueGame/OptionPanel/Description/Content;LevelName=@NGUI/WdwContinueGame/OptionPanel/LevelName;LevelDescription=@NGUI/WdwContinueGame/OptionPanel/LevelDescription;GameModeOption=@NGUI/WdwContinueGame/OptionPanel/GameModeOption;GameNameOption=@NGUI/WdwContinueGame/OptionPanel/GameNameOption;GameWorldOption=@NGUI/WdwContinueGame/OptionPanel/GameWorldOption;NewSection=@NGUI/WdwContinueGame/OptionPanel/NewSection;ContinueSection=@NGUI/WdwContinueGame/OptionPanel/ContinueSection;draggablePanel=@NGUI/WdwContinueGame/OptionPanel/Options}
NGUI/WdwContinueGame/OptionPanel/Options | UIDraggablePanel
NGUI/WdwContinueGame/OptionPanel/Options/GameOptionPanel | UITable
NGUI/WdwContinueGame/OptionPanel/Levels/LevelSelectButton/InputLabel | UILabel
NGUI/WdwContinueGame/OptionPanel/Levels/-LevelListContainer/ContainerSprite | UISprite
NGUI/WdwContinueGame/OptionPanel/Levels/LevelListContainer/NameListScrollBar | UIScrollBar
NGUI/WdwContinueGame/OptionPanel/Levels/LevelListContainer/NameListScrollBar/Background | UISprite
NGUI/WdwContinueGame/OptionPanel/Levels/LevelListContainer/NameListScrollBar/Foreground | UISprite
NGUI/WdwContinueGame/OptionPanel/Levels/LevelListContainer/LevelListPanel | UIPanel
NGUI/WdwContinueGame/OptionPanel/Levels/LevelListContainer/LevelListPanel/LevelList | UIGrid
NGUI/WdwContinueGame/OptionPanel/SaveGames | UIPanel
NGUI/WdwContinueGame/OptionPanel/SaveGames/SaveGameList | UIGrid
NGUI/WdwContinueGame/OptionPanel/DuplicateGameName | UILabel
NGUI/WdwContinueGame/OptionPanel/LevelTitle | UILabel
NGUI/WdwContinueGame/OptionPanel/LevelName | UILabel
NGUI/WdwContinueGame/OptionPanel/LevelDescription | UILabel
NGUI/WdwContinueGame/OptionPanel/LevelPreview | UITexture
NGUI/WdwContinueGame/OptionPanel/GameModeList | UIPopupList{eventReceiver=@NGUI/WdwContinueGame/OptionPanel;functionName=GameModeChanged}
NGUI/WdwContinueGame/OptionPanel/Description/Title | UILabel
NGUI/WdwContinueGame/OptionPanel/Description/Content | UILabel
NGUI/WdwContinueGame/OptionPanel/NewSection
NGUI/WdwContinueGame/OptionPanel/ContinueSection
NGUI/WdwContinueGame/OptionPanel/GameNameOption | MonoGameOptionRow{GameOption=GameName;ValueType=String;InputType=Textbox;TitleLocalizationKey=xuiGameName;ValueLocalizationKeys=;textBox=@NGUI/WdwContinueGame/OptionPanel/GameNameOption/Input/Field;title=@NGUI/WdwContinueGame/OptionPanel/GameNameOption/Title}
NGUI/WdwContinueGame/OptionPanel/GameNameOption/Title | UILabel
NGUI/WdwContinueGame/OptionPanel/GameNameOption/Input/Field | UIInput
NGUI/WdwContinueGame/OptionPanel/GameNameOption/Input/Field/Label | UILabel
NGUI/WdwContinueGame/OptionPanel/GameWorldOption | MonoGameOptionRow{GameOption=GameWorld;ValueType=String;InputType=Textbox;TitleLocalizationKey=xuiWorld;ValueLocalizationKeys=;textBox=@NGUI/WdwContinueGame/OptionPanel/GameWorldOption/Input/Field;title=@NGUI/WdwContinueGame/OptionPanel/GameWorldOption/Title}
NGUI/WdwContinueGame/OptionPanel/GameWorldOption/Title | UILabel
NGUI/WdwContinueGame/OptionPanel/GameWorldOption/Input/Field | UIInput
NGUI/WdwContinueGame/OptionPanel/GameWorldOption/Input/Field/Label | UILabel
NGUI/WdwContinueGame/OptionPanel/GameModeOption | MonoGameOptionRow{GameOption=GameMode;ValueType=String;InputType=Dropdown;TitleLocalizationKey=xuiGameMode;ValueLocalizationKeys=;dropdownList=@NGUI/WdwContinueGame/OptionPanel/GameModeOption/Popup/List;title=@NGUI/WdwContinueGame/OptionPanel/GameModeOption/Title}
NGUI/WdwContinueGame/OptionPanel/GameModeOption/Title | UILabel
NGUI/WdwContinueGame/OptionPanel/GameModeOption/Popup/List | UIPopupList
NGUI/WdwContinueGame/OptionPanel/GameModeOption/Popup/List/Label | UILabel

NGUI/WdwCreateWorld | NGuiWdwCreateWorld
NGUI/WdwCreateWorld/ButtonCreate | UIButton NGuiButtonOnClickHandler
NGUI/WdwCreateWorld/ButtonBack | UIButton NGuiButtonOnClickHandler
NGUI/WdwCreateWorld/CheckboxRegular | UICheckbox
NGUI/WdwCreateWorld/CheckboxFlat | UICheckbox
NGUI/WdwCreateWorld/ListWorlds | NGuiListWorlds{prefabListItem=@Prefabs/ListItem;OnSelectedEventReceiver=@NGUI/WdwCreateWorld;OnSelectedEventReceiverMethodName=OnListSelected}
NGUI/WdwCreateWorld/ListWorlds/SelectableItems/Items | UIGrid
NGUI/WdwCreateWorld/InputName | UIInput
NGUI/WdwCreateWorld/InputDim | UIInput
NGUI/WdwCreateWorld/SelectionRegular
NGUI/WdwCreateWorld/Right Side Options
NGUI/WdwCreateWorld/SelectionFlat
Prefabs/ListItem | UICheckbox BoxCollider
Prefabs/ListItem/Background | UISprite
Prefabs/ListItem/Label | UILabel

# Servers.
NGUI/WdwConnectToServer | NGuiWdwConnectToServer
NGUI/WdwConnectToServer/-DlgPassword/DontAskAgain_Button | UIButton NGuiButtonOnClickHandler
NGUI/WdwConnectToServer/DlgPassword/Cancel_Button | UIButton NGuiButtonOnClickHandler
NGUI/WdwConnectToServer/DlgPassword/InputPassword | UIInput
NGUI/WdwConnectToServer/DlgPassword/ContentExtraBg
NGUI/WdwConnectToServer/-DlgEacWarning/DontAskAgain_Button | UIButton NGuiButtonOnClickHandler
NGUI/WdwConnectToServer/DlgEacWarning/ContentBg
NGUI/WdwConnectToServer/Connect_Button | UIButton NGuiButtonOnClickHandler
NGUI/WdwConnectToServer/ButtonBack | UIButton NGuiButtonOnClickHandler
NGUI/WdwConnectToServer/SwitchList | UIButton NGuiButtonOnClickHandler
NGUI/WdwConnectToServer/SwitchList/LabelSwitchList | UILabel
NGUI/WdwConnectToServer/RefreshButton | UIButton NGuiButtonOnClickHandler
NGUI/WdwConnectToServer/FallbackButton | UIButton NGuiButtonOnClickHandler
NGUI/WdwConnectToServer/FirstButton | UIButton NGuiButtonOnClickHandler
NGUI/WdwConnectToServer/AdvanceButton | UIButton NGuiButtonOnClickHandler
NGUI/WdwConnectToServer/LastButton | UIButton NGuiButtonOnClickHandler
NGUI/WdwConnectToServer/FavoriteButton | UIButton NGuiButtonOnClickHandler
NGUI/WdwConnectToServer/SearchButton | UIButton NGuiButtonOnClickHandler
NGUI/WdwConnectToServer/LabelWindowTypeName | UILabel
NGUI/WdwConnectToServer/ServerFilteringResults
NGUI/WdwConnectToServer/CustomServerList
NGUI/WdwConnectToServer/InputServerIP | UIInput NGuiEdtGamePref{gamePrefEnumStr=ConnectToServerIP;btnStart=@NGUI/WdwConnectToServer/Connect_Button}
NGUI/WdwConnectToServer/InputServerPort | UIInput
NGUI/WdwConnectToServer/InputServerName | UIInput

NGUI/WdwConnectToServerV2 | NGuiWdwConnectToServerV2
Prefabs/ActionButton | UIButton UIToggle{activeSprite=@Prefabs/ActionButton/Check}
Prefabs/ActionButton/Check | UISprite
Prefabs/ActionButton/Icon | UISprite
Prefabs/ActionButton/Label | UILabel
Prefabs/ActionButton/ColumnA1 | UILabel
Prefabs/ActionButton/ColumnA2 | UISprite
Prefabs/ActionButton/ColumnA3 | UISprite
Prefabs/ActionButton/ColumnA4 | UISprite
Prefabs/ActionButton/ColumnA5 | UILabel
Prefabs/ActionButton/ColumnA6 | UISprite
Prefabs/ActionButton/ColumnA7 | UILabel
Prefabs/ActionButton/ColumnA8 | UILabel
Prefabs/ActionButton/ColumnA9 | UISprite

NGUI/WdwServerPassword | NGuiWdwServerPassword
NGUI/WdwServerPassword/primaryButton | UIButton NGuiButtonOnClickHandler
NGUI/WdwServerPassword/secondaryButton | UIButton NGuiButtonOnClickHandler
NGUI/WdwServerPassword/label_de | UILabel
NGUI/WdwServerPassword/label_am | UILabel
NGUI/WdwServerPassword/InputField | UIInput

# In the game.
NGUI/WdwInGameHUD | UIPanel
NGUI/WdwInGameMenu
NGUI/WdwInGameMenu/Buttons | NGuiActionList{PrefabButton=@Prefabs/ActionButton}
NGUI/WdwInGameMenu/Buttons/_ScrollPanel/ClipArea/SpriteContainer/UIGrid | UIGrid
NGUI/WdwInGameMenu/Info_List | NGuiActionList{PrefabButton=@Prefabs/ActionButton}
NGUI/WdwInGameMenu/Info_List/_ScrollPanel/ClipArea/SpriteContainer/UIGrid | UIGrid
NGUI/WdwEditEntity
NGUI/WdwRespawn
NGUI/WdwRespawn/Menu/Texts/Heading | UILabel
NGUI/WdwRespawn/Message/LabelZombies | UILabel
NGUI/WdwRespawn/Menu/Spawndata/ButtonSpawnData | UIButton NGuiButtonOnClickHandler
NGUI/WdwRespawn/Menu/Spawndata/ButtonSpawnBedroll | UIButton NGuiButtonOnClickHandler
NGUI/WdwFriends | NGuiWdwFriends
NGUI/WdwDralemexBoard | NGuiWdwDralemexBoard
NGUI/WdwDralemexBoard/RoundCounterBackGround/RoundCounter | UILabel
NGUI/WdwDralemexBoard/GameMode | UILabel
NGUI/WdwDralemexBoard/PlayerList | DralemexListMono
NGUI/WdwCharacter | NGuiWdwCharacter
NGUI/WdwInventoryMenu
NGUI/WdwInventoryMenu/WindowContainer/InventoryCrafting | NGuiInventoryMenu
NGUI/WdwVehicle | NGuiWdwVehicle
NGUI/WdwVehicleGauges | NGuiWdwVehicleGauges
NGUI/WdwKeypad | NGuiKeypad
# The radial menu's buttons: as many as the most commands a block has (a secure container's four).
NGUI/WdwRadialMenu | NGuiRadialContextMenu{menuItem=@NGUI/WdwRadialMenu/Item0,@NGUI/WdwRadialMenu/Item1,@NGUI/WdwRadialMenu/Item2,@NGUI/WdwRadialMenu/Item3;backgroundHighlight=@NGUI/WdwRadialMenu/Highlight}
NGUI/WdwRadialMenu/Highlight | UISprite
NGUI/WdwRadialMenu/Item0 | NGuiRadialButton
NGUI/WdwRadialMenu/Item0/Drawing | UISprite
NGUI/WdwRadialMenu/Item1 | NGuiRadialButton
NGUI/WdwRadialMenu/Item1/Drawing | UISprite
NGUI/WdwRadialMenu/Item2 | NGuiRadialButton
NGUI/WdwRadialMenu/Item2/Drawing | UISprite
NGUI/WdwRadialMenu/Item3 | NGuiRadialButton
NGUI/WdwRadialMenu/Item3/Drawing | UISprite
NGUI/WdwLifeStats | NGuiLifeStats
NGUI/WdwLifeStatsNew
NGUI/WdwPanelCompass | NGuiCompass
NGUI/WdwBuffAlert | NGuiBuffAlert
NGUI/WdwMap
NGUI/WdwCreativeMenu
# The inventory grids: the bag, the toolbelt and a container's loot, their slots and items.
NGUI/WdwBag/BagGrid | NGuiInvGridInventory{prefabItem=@Prefabs/InvItem;prefabSlot=@Prefabs/InvSlot;row=4;col=8;InvGridQuickDrop=@NGUI/WdwQuickAccess/QuickGrid}
NGUI/WdwBag/BagGrid/Grid | UIGrid
NGUI/WdwQuickAccess/QuickGrid | NGuiInvGridQuickAccess{prefabItem=@Prefabs/InvItem;prefabSlot=@Prefabs/InvSlot;row=1;col=8;InvGridQuickDrop=@NGUI/WdwBag/BagGrid}
NGUI/WdwQuickAccess/QuickGrid/Grid | UIGrid
NGUI/WdwLootContainer/LootGrid | NGuiInvGridLootContainer{prefabItem=@Prefabs/InvItem;prefabSlot=@Prefabs/InvSlot;row=4;col=8;InvGridQuickDrop=@NGUI/WdwBag/BagGrid}
NGUI/WdwLootContainer/LootGrid/Grid | UIGrid
NGUI/WdwLootContainer/BtnTakeAll | UILabel
Prefabs/InvSlot | NGuiDragAndDropContainer BoxCollider
Prefabs/InvSlot/SlotBackground | UISprite
Prefabs/InvSlot/Background Container | UISprite
Prefabs/InvItem | NGuiDragAndDropItem BoxCollider
Prefabs/InvItem/labelItemName | UILabel
Prefabs/InvItem/labelId | UILabel
Prefabs/InvItem/labelCount | UILabel
Prefabs/InvItem/spriteIcon | UISprite
Prefabs/InvItem/spriteIcon/spriteBookKnown | UISprite
Prefabs/InvItem/spriteHealth | UISprite
Prefabs/InvItem/spriteHealthBackground | UISprite
NGUI/WdwCrafting/InvGridCrafting | NGuiInvGridCrafting{prefabItem=@Prefabs/InvItem;prefabSlot=@Prefabs/InvSlot;row=3;col=3;CraftedGrid=@NGUI/WdwCrafting/CraftedGrid;RecipeList=@NGUI/WdwCrafting/WindowContainer/ListCraftables;btnCraft=@NGUI/WdwCrafting/ButtonCraft;sprPreview=@NGUI/WdwCrafting/Preview;sprPreviewFilled=@NGUI/WdwCrafting/PreviewFilled;sprPreviewPercentage=@NGUI/WdwCrafting/PreviewPercentage;lblTimeValue=@NGUI/WdwCrafting/TimeValue;lblCountValue=@NGUI/WdwCrafting/CountValue;lblOutput=@NGUI/WdwCrafting/Output;InvGridQuickDrop=@NGUI/WdwBag/BagGrid}
NGUI/WdwCrafting/InvGridCrafting/Grid | UIGrid
NGUI/WdwCrafting/CraftedGrid | NGuiInvGridCrafted{prefabItem=@Prefabs/InvItem;prefabSlot=@Prefabs/InvSlot;row=1;col=1;InvGridQuickDrop=@NGUI/WdwBag/BagGrid}
NGUI/WdwCrafting/CraftedGrid/Grid | UIGrid
NGUI/WdwCrafting/WindowContainer/ListCraftables | NGuiListCraftableItems{prefabListItem=@Prefabs/ListItem;InvGridCraftingGrid=@NGUI/WdwCrafting/InvGridCrafting;InvGridBag=@NGUI/WdwBag/BagGrid;InvGridQuickAccess=@NGUI/WdwQuickAccess/QuickGrid}
NGUI/WdwCrafting/WindowContainer/ListCraftables/SelectableItems/Items | UIGrid
NGUI/WdwCrafting/ButtonCraft | UIButton NGuiButtonOnClickHandler
NGUI/WdwCrafting/Preview | UISprite
NGUI/WdwCrafting/PreviewFilled | UISprite
NGUI/WdwCrafting/PreviewPercentage | UISprite
NGUI/WdwCrafting/TimeValue | UILabel
NGUI/WdwCrafting/CountValue | UILabel
NGUI/WdwCrafting/Output | UILabel
NGUI/WdwCrafting/-WindowPaging/Grid | NGuiInvGridCrafting
NGUI/WdwCraftingEditor
NGUI/WdwEditSpawnerBlock
NGUI/WdwZombieCounter
NGUI/WdwZombieCounterLabel | UILabel
NGUI/WdwOverlay
NGUI/WdwForge
# The campfire's grids (fuel, input, utensil, output), the labels and icons they show and its cookable list.
NGUI/WdwCampfire/Slot1Grid | NGuiInvGridCampfire{GridType=Fuel;prefabItem=@Prefabs/InvItem;prefabSlot=@Prefabs/InvSlot;row=1;col=3}
NGUI/WdwCampfire/Slot1Grid/Grid | UIGrid
NGUI/WdwCampfire/Slot2Grid | NGuiInvGridCampfire{GridType=Input;prefabItem=@Prefabs/InvItem;prefabSlot=@Prefabs/InvSlot;row=2;col=2}
NGUI/WdwCampfire/Slot2Grid/Grid | UIGrid
NGUI/WdwCampfire/Slot3Grid | NGuiInvGridCampfire{GridType=Utensil;prefabItem=@Prefabs/InvItem;prefabSlot=@Prefabs/InvSlot;row=1;col=1}
NGUI/WdwCampfire/Slot3Grid/Grid | UIGrid
NGUI/WdwCampfire/Slot4Grid | NGuiInvGridCampfire{GridType=Output;prefabItem=@Prefabs/InvItem;prefabSlot=@Prefabs/InvSlot;row=1;col=1;lblCountValue=@NGUI/WdwCampfire/CountValue;lblTimeValue=@NGUI/WdwCampfire/TimeValue}
NGUI/WdwCampfire/Slot4Grid/Grid | UIGrid
NGUI/WdwCampfire/CookableItems | NGuiListCookableItems{prefabListItem=@Prefabs/ListItem;InvGridCraftingGrid=@NGUI/WdwCampfire/Slot2Grid;InvGridBag=@NGUI/WdwBag/BagGrid;InvGridQuickAccess=@NGUI/WdwQuickAccess/QuickGrid;InvGridUtensil=@NGUI/WdwCampfire/Slot3Grid}
NGUI/WdwCampfire/CookableItems/SelectableItems/Items | UIGrid
NGUI/WdwCampfire/Cook | UIButton NGuiButtonOnClickHandler
NGUI/WdwCampfire/InfoFuelCount
NGUI/WdwCampfire/FuelProgressBar
NGUI/WdwCampfire/InfoFuelLabel | UILabel
NGUI/WdwCampfire/FuelProgress | UISprite
NGUI/WdwCampfire/InputName | UILabel
NGUI/WdwCampfire/CookingToolName | UILabel
NGUI/WdwCampfire/ProcessedName | UILabel
NGUI/WdwCampfire/ProcessedIcon | UISprite
NGUI/WdwCampfire/SpinningIcon | UISprite
NGUI/WdwCampfire/ProgressIcon | UISprite
NGUI/WdwCampfire/CountValue | UILabel
NGUI/WdwCampfire/TimeValue | UILabel
NGUI/WdwCampfireEditor
NGUI/WdwTerrainTools
NGUI/WdwTimer
NGUI/WdwTimer/LootTimerProgress | UISprite
NGUI/WdwTimer/Name | UILabel
NGUI/WdwTimer/Number | UILabel
NGUI/WdwActiveItemInfo
NGUI/WdwActivateInGame | UILabel
NGUI/WdwActiveItemInHand | UILabel
NGUI/WdwActiveItemUseTimes | UILabel
NGUI/WdwDayAndTime | UILabel
NGUI/WdwRespawnTime | UILabel
NGUI/WdwCriticalHitText | UILabel
NGUI/WdwGameInfo | UILabel
NGUI/WdwGameInfoAdd | UILabel
NGUI/WdwStealthIndicator
NGUI/WdwInfoText | UILabel
NGUI/WdwTooltipTexture | UITexture
NGUI/WdwVoiceTalkEnabled
NGUI/WdwAlertHeader | UILabel
NGUI/WdwVACWarning
NGUI/WdwCollectedItemList
NGUI/WdwFocusHealthState

# The item context menu, opened over the grids.
GUI/2D | UIRoot
GUI/2D/Camera/ContextMenu | BoxCollider UIContextMenuManager
";

	// The prefabs that the game loads from the engine's Resources folder, by their path there.
	public const string Resources = @"
Resources/UI/Prefabs/MapIcon
Resources/UI/Prefabs/MapIcon/Sprite | UISprite TweenAlpha
Resources/UI/Prefabs/MapIcon/-Label | UILabel
Resources/GUI/NGUI/UI_Prefabs/ContextMenu_MenuLevel | UIPanel
Resources/GUI/NGUI/UI_Prefabs/ContextMenu_MenuLevel/Background | UISprite
Resources/GUI/NGUI/UI_Prefabs/ContextMenu_MenuLevel/Header | UILabel
Resources/GUI/NGUI/UI_Prefabs/ContextMenu_MenuLevel/Divider | UISprite
Resources/GUI/NGUI/UI_Prefabs/ContextMenu_MenuLevel/ItemTable | UITable UIPanel
Resources/GUI/NGUI/UI_Prefabs/ContextMenu_MenuLevel/LevelColliderParent | UIPanel
Resources/GUI/NGUI/UI_Prefabs/ContextMenu_MenuLevel/LevelColliderParent/LevelCollider | BoxCollider
Resources/GUI/NGUI/UI_Prefabs/ContextMenu_Root
Resources/GUI/NGUI/UI_Prefabs/ContextMenu_Root/Background | BoxCollider UISprite UIButton
Resources/GUI/NGUI/UI_Prefabs/ContextMenu_Root/Icon | UISprite
Resources/GUI/NGUI/UI_Prefabs/ContextMenu_Root/Text_Left | UILabel
Resources/GUI/NGUI/UI_Prefabs/ContextMenu_Root/Text_Right | UILabel
Resources/GUI/NGUI/UI_Prefabs/ContextMenu_Root/Arrow | UISprite
";
}
