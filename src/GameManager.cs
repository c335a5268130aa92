using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The object the engine's scene starts the game with. Awake sets up the start helper, the
/// platform and the mods; Start loads the game's static data, then a dedicated server starts its
/// network servers and the game. Update ticks the running game; Application.Quit saves and stops it.
/// A hosted game starts through Steam.Network.StartServers, which calls StartGame.
/// </summary>
public partial class GameManager : MonoBehaviour
{
	public delegate void OnWorldChangedEvent(World _world);

	public event OnWorldChangedEvent OnWorldChanged;

	public static GameManager Instance;

	public static bool IsDedicatedServer = Array.IndexOf(Environment.GetCommandLineArgs(), "-dedicated") >= 0;

	// Switches of the debug menu and console commands.
	public static bool bPhysicsActive = true;

	public static bool bTickingActive = true;

	public static bool bSavingActive = true;

	public static bool bShowDirectorNodes;

	public static bool bStaticNavMap;

	// The most managed memory the game has used, in bytes.
	public static long MaxMemoryConsumption;

	private const float cTooltipSeconds = 3f;

	public World World;

	public GUIWindowManager windowManager;

	public GUIWindowConsole m_GUIConsole;

	public GameStartupHelper gameStartup;

	public GameStateManager gameStateManager;

	public AdminTools adminTools;

	public PersistentPlayerList persistentPlayers;

	public PersistentPlayerData persistentLocalPlayer;

	public FPS fps = new FPS(1f);

	public Color backgroundColor = Color.black;

	public bool bStaticDataLoaded;

	public string CurrentLoadAction = string.Empty;

	public bool DebugLightViewerEnabled;

	public bool DebugLightViewerOn;

	public bool DebugLightViewerAllowLODs;

	private ControlPanel controlPanel;

	private IBlockTool activeBlockTool;

	private bool bPaused;

	// The pause window's blur is a camera effect; nothing draws here, so only the switch is kept.
	private bool bPauseWindowEffects;

	private float tooltipTimeLeft;

	private ToolTipEvent tooltipEvent;

	private float savePlayerDataIn = -1f;

	// Set once the application quits: the clients then leave because the server stops.
	private bool bQuitting;

	// Who holds each opened container (a tile entity, or an entity's id for an entity's storage).
	private readonly Dictionary<object, int> lockedContainers = new Dictionary<object, int>();

	protected void Awake()
	{
		Instance = this;
		gameStartup = new GameStartupHelper();
		// A dedicated server's scene holds MainMenuMonoDedi, which does this with its own helper.
		if (!IsDedicatedServer)
		{
			gameStartup.Init();
			gameStartup.ParseCommandLine(Environment.GetCommandLineArgs());
		}
		windowManager = (GUIWindowManager)UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager));
		gameStateManager = new GameStateManager(this);
		LoadManager.Init();
		Platform.Init();
		if (!IsDedicatedServer)
		{
			GameOptionsManager.LoadControls();
			m_GUIConsole = new GUIWindowConsole(this);
			windowManager.Add(m_GUIConsole);
			windowManager.Add(new GUIWindowChest(this));
			windowManager.Add(new GUIWindowCampfire(this));
			windowManager.Add(new GUIWindowForge(this));
			windowManager.Add(new GUIWindowSelectSpawnData(this));
		}
		ModManager.LoadMods();
		ModManager.GameAwake();
	}

	protected IEnumerator Start()
	{
		MeshDescriptionCollection meshes = (MeshDescriptionCollection)UnityEngine.Object.FindObjectOfType(typeof(MeshDescriptionCollection));
		yield return StartCoroutine(WorldStaticData.Init(false, meshes, IsDedicatedServer, delegate(string _text, float _percentage)
		{
			CurrentLoadAction = _text;
		}));
		bStaticDataLoaded = true;
		CurrentLoadAction = string.Empty;
		if (IsDedicatedServer)
		{
			startDedicatedServer();
		}
	}

	private void startDedicatedServer()
	{
		NetworkConnectionError error = Steam.Network.StartServers(GamePrefs.GetString(EnumGamePrefs.ServerPassword));
		if (error != NetworkConnectionError.NoError)
		{
			Log.Out("Server Start: " + error);
			Application.Quit();
			return;
		}
		StartGame();
		controlPanel = new ControlPanel();
		Application.logMessageReceived += controlPanel.SendLog;
		Log.Out(string.Format("Dedicated server ready: game '{0}', world '{1}', port {2}, control panel on port {3}", GamePrefs.GetString(EnumGamePrefs.GameName), GamePrefs.GetString(EnumGamePrefs.GameWorld), GamePrefs.GetInt(EnumGamePrefs.ServerPort), GamePrefs.GetInt(EnumGamePrefs.ControlPanelPort)));
	}

	// Starts the game this process hosts: the admin tools, the world the prefs name with the time
	// its save holds, and the game mode's rules. Does nothing while a game runs.
	public void StartGame()
	{
		if (gameStateManager.IsGameStarted())
		{
			return;
		}
		Log.Out("Starting game " + GamePrefs.GetString(EnumGamePrefs.GameName) + " in world " + GamePrefs.GetString(EnumGamePrefs.GameWorld));
		adminTools = new AdminTools();
		persistentPlayers = new PersistentPlayerList();
		World = new World(this);
		World.LoadWorld(GamePrefs.GetString(EnumGamePrefs.GameWorld), GamePrefs.GetString(EnumGamePrefs.GameName));
		WorldState worldState = new WorldState();
		if (System.IO.File.Exists(worldStateFile()) && worldState.Load(worldStateFile()))
		{
			World.worldTime = worldState.worldTime;
		}
		gameStateManager.StartGame(true);
		if (!IsDedicatedServer)
		{
			spawnLocalPlayer();
		}
		if (OnWorldChanged != null)
		{
			OnWorldChanged(World);
		}
		ModManager.GameStartDone();
	}

	// A game hosted on a client is played by its own player, its user the primary profile.
	private void spawnLocalPlayer()
	{
		EntityCreationData ecd = playerCreationData(GamePrefs.GetString(EnumGamePrefs.PlayerId), PlayerProfile.LoadLocalProfile());
		Vector3 pos = ecd.pos;
		EntityPlayerLocal player = (EntityPlayerLocal)EntityFactory.CreateEntity(ecd, true);
		player.SetEntityName(GamePrefs.GetString(EnumGamePrefs.PlayerName));
		player.user = Platform.UserProfiles.PrimaryUser;
		World.SpawnEntityInWorld(player);
		persistentLocalPlayer = persistentPlayerData(GamePrefs.GetString(EnumGamePrefs.PlayerId), player.entityId);
		player.ChunkObserver = AddChunkObserver(pos, true, GamePrefs.GetInt(EnumGamePrefs.OptionsViewDistance), player.entityId);
		Log.Out("Local player spawned as entity " + player.entityId + " at " + pos);
	}

	private static string worldStateFile()
	{
		return GameUtils.GetSaveGameDir() + "/main.ttw";
	}

	protected void Update()
	{
		fps.Update();
		MaxMemoryConsumption = Math.Max(MaxMemoryConsumption, GC.GetTotalMemory(false));
		LoadManager.Update();
		Platform.Update();
		if (gameStateManager.IsGameStarted())
		{
			int ticks = GameTimer.Instance.Advance(Time.deltaTime);
			for (int i = 0; i < ticks; i++)
			{
				if (bTickingActive && World != null)
				{
					World.OnUpdateTick();
				}
				gameStateManager.OnUpdateTick();
			}
			QuestEventManager.Current.Update(Time.deltaTime);
		}
		if (tooltipTimeLeft > 0f)
		{
			tooltipTimeLeft -= Time.deltaTime;
			if (tooltipTimeLeft <= 0f)
			{
				NGUIWindowManager.Instance.SetLabelText(EnumNGUIWindow.TooltipLine, null);
				if (tooltipEvent != null)
				{
					tooltipEvent.HandleEvent();
					tooltipEvent = null;
				}
			}
		}
		if (savePlayerDataIn >= 0f)
		{
			savePlayerDataIn -= Time.deltaTime;
			if (savePlayerDataIn < 0f)
			{
				SaveLocalPlayerData();
			}
		}
		ModManager.GameUpdate();
	}

	// The shutdown command quits: the running game is saved and stopped.
	protected void OnApplicationQuit()
	{
		bQuitting = true;
		if (gameStateManager != null && gameStateManager.IsGameStarted())
		{
			// A build with PROFILE writes the last period's and the whole game's measurements.
			ProfilerResultsWriter.SaveProfilerCurrentResults();
			ProfilerTFP.Reset();
			ProfilerResultsWriter.SaveProfilerOverallResults();
			SaveLocalPlayerData();
			SaveWorld();
			stopGame();
		}
		ModManager.GameShutdown();
		if (controlPanel != null)
		{
			Application.logMessageReceived -= controlPanel.SendLog;
			controlPanel.Disconnect();
			controlPanel = null;
		}
		if (m_GUIConsole != null)
		{
			m_GUIConsole.Shutdown();
		}
		GamePrefs.Instance.Save();
		Platform.Destroy();
		LoadManager.Destroy();
	}

	private void stopGame()
	{
		SingletonMonoBehaviour<ConnectionManager>.Instance.Disconnect();
		gameStateManager.EndGame();
		lockedContainers.Clear();
		if (World != null)
		{
			World.Cleanup();
			World = null;
		}
		QuestEventManager.Current.Cleanup();
		persistentPlayers = null;
		if (OnWorldChanged != null)
		{
			OnWorldChanged(null);
		}
	}

	// Leaves the running game for the title menu.
	public void Disconnect()
	{
		SaveLocalPlayerData();
		SaveWorld();
		stopGame();
		windowManager.CloseAllOpenWindows(null);
		windowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), true, false, true);
	}

	// Writes the world this process runs and its head (main.ttw: world time, game mode).
	public void SaveWorld()
	{
		if (World == null || World.IsRemote() || !bSavingActive)
		{
			return;
		}
		World.Save();
		WorldState worldState = new WorldState();
		worldState.worldTime = World.worldTime;
		worldState.activeGameMode = GameStats.GetInt(EnumGameStats.GameModeId);
		worldState.Save(worldStateFile());
		Log.Out("World saved");
	}

	public void SaveLocalPlayerData()
	{
		EntityPlayerLocal player = World != null ? World.GetLocalPlayer() : null;
		if (player == null)
		{
			return;
		}
		PlayerDataFile playerDataFile = new PlayerDataFile();
		playerDataFile.FromPlayer(player);
		playerDataFile.Save(playerDataDir(), GamePrefs.GetString(EnumGamePrefs.PlayerId));
	}

	// Saves the local player's data after _delay seconds.
	public void TriggerSendOfLocalPlayerDataFile(float _delay)
	{
		savePlayerDataIn = _delay;
	}

	public GUIWindowManager GetWindowManager()
	{
		return windowManager;
	}

	public PersistentPlayerList GetPersistentPlayerList()
	{
		return persistentPlayers;
	}

	public bool IsEditMode()
	{
		return gameStateManager.GetGameMode() is GameModeEditWorld;
	}

	public bool IsPaused()
	{
		return bPaused;
	}

	public void Pause(bool _bOn)
	{
		bPaused = _bOn;
		Time.timeScale = _bOn ? 0f : 1f;
	}

	public void SetPauseWindowEffects(bool _bOn)
	{
		bPauseWindowEffects = _bOn;
	}

	// The menu background shows while no world is loaded.
	public bool ShowBackground()
	{
		return World == null;
	}

	public IBlockTool GetActiveBlockTool()
	{
		return activeBlockTool;
	}

	public void SetActiveBlockTool(IBlockTool _tool)
	{
		activeBlockTool = _tool;
	}

	public DynamicPrefabDecorator GetDynamicPrefabDecorator()
	{
		return World != null ? World.GetDynamicPrefabDecorator() : null;
	}

	public StaticEntitySpawnerDecorator GetDynamicEntitySpawnerDecorator()
	{
		return World != null ? World.GetDynamicEntitySpawnerDecorator() : null;
	}

	public SpawnPointList GetSpawnPointList()
	{
		return World.GetSpawnPointList();
	}

	public ChunkManager.ChunkObserver AddChunkObserver(Vector3 _pos, bool _bBuildVisualMeshAround, int _viewDim, int _entityIdThatSendsChunks)
	{
		return World.m_ChunkManager.AddChunkObserver(_pos, _bBuildVisualMeshAround, _viewDim, _entityIdThatSendsChunks);
	}

	public void RemoveChunkObserver(ChunkManager.ChunkObserver _observer)
	{
		World.m_ChunkManager.RemoveChunkObserver(_observer);
	}

	public void ShowTooltip(string _text)
	{
		if (NGUIWindowManager.Instance == null)
		{
			return;
		}
		NGUIWindowManager.Instance.SetLabelText(EnumNGUIWindow.TooltipLine, _text);
		tooltipTimeLeft = cTooltipSeconds;
	}

	// The localized text _key with _arg put in its place holder.
	public void ShowTooltip(string _key, string _arg)
	{
		ShowTooltip(string.Format(Localization.Get(_key, string.Empty), _arg));
	}

	public void ShowTooltipWithAlert(string _text, string _alertSound)
	{
		ShowTooltip(_text);
		if (!string.IsNullOrEmpty(_alertSound))
		{
			Audio.Manager.PlayInsidePlayerHead(_alertSound);
		}
	}

	// The event is raised when the tooltip goes away.
	public void ShowTooltipWithEvent(string _text, string _alertSound, ToolTipEvent _event)
	{
		ShowTooltipWithAlert(_text, _alertSound);
		tooltipEvent = _event;
	}

	public void SendToServer(NetPackage _package)
	{
		SingletonMonoBehaviour<ConnectionManager>.Instance.SendToServer(_package, false);
	}

	// Spawns the entity on the server; a client asks its server to.
	public void RequestToSpawnEntityServer(EntityCreationData _ecd)
	{
		if (World.IsRemote())
		{
			SendToServer(new NetPackageRequestToSpawnEntity(_ecd));
			return;
		}
		World.SpawnEntityInWorld(EntityFactory.CreateEntity(_ecd));
	}

	// Drops the items as an item entity near _pos (spread by up to _randomPosAdd) that lasts _lifetime seconds.
	public void ItemDropServer(ItemStack _itemStack, Vector3 _pos, Vector3 _randomPosAdd, int _belongsPlayerId = -1, float _lifetime = 60f)
	{
		EntityCreationData ecd = new EntityCreationData();
		ecd.entityClass = EntityClass.FromString("item");
		ecd.id = -1;
		ecd.itemStack = _itemStack.Clone();
		ecd.pos = _pos + new Vector3(UnityEngine.Random.Range(-_randomPosAdd.x, _randomPosAdd.x), UnityEngine.Random.Range(-_randomPosAdd.y, _randomPosAdd.y), UnityEngine.Random.Range(-_randomPosAdd.z, _randomPosAdd.z));
		ecd.belongsPlayerId = _belongsPlayerId;
		ecd.lifetime = _lifetime;
		RequestToSpawnEntityServer(ecd);
	}

	public void ItemReloadServer(int _entityId, float _warmupTime)
	{
		EntityAlive entity = World.GetEntity(_entityId) as EntityAlive;
		if (entity != null && entity.inventory.IsHoldingGun())
		{
			entity.inventory.GetHoldingGun().ReloadGun(entity.inventory.holdingItemData.actionData[0], _warmupTime);
		}
	}

	// Shows the effects of the action _actionIdx of the item the entity holds.
	public void ItemActionEffectsServer(int _entityId, int _slotIdx, int _actionIdx, int _firingState, Vector3 _startPos, Vector3 _direction)
	{
		EntityAlive entity = World.GetEntity(_entityId) as EntityAlive;
		if (entity == null || IsDedicatedServer)
		{
			return;
		}
		ItemInventoryData invData = entity.inventory.holdingItemData;
		invData.item.Actions[_actionIdx].ItemActionEffects(this, invData.actionData[_actionIdx], _firingState, _startPos, _direction);
	}

	public Transform SpawnParticleEffectClient(ParticleEffect _pe, int _entityThatCausedIt)
	{
		if (IsDedicatedServer)
		{
			return null;
		}
		Transform prefab = ParticleEffect.GetDynamicParticleEffect(_pe);
		if (prefab == null)
		{
			return null;
		}
		Transform effect = (Transform)UnityEngine.Object.Instantiate(prefab, _pe.pos, _pe.rot);
		if (_pe.parentTransform != null)
		{
			effect.parent = _pe.parentTransform;
		}
		if (_pe.soundName != null)
		{
			Audio.Manager.BroadcastPlay(_pe.soundName);
		}
		return effect;
	}

	public void SpawnParticleEffectServer(ParticleEffect _pe, int _entityThatCausedIt)
	{
		SpawnParticleEffectClient(_pe, _entityThatCausedIt);
	}

	// Lets one entity at a time open a container; the local player gets its window.
	public void TELockServer(int _clrIdx, Vector3i _pos, int _lootEntityId, int _entityIdThatOpened)
	{
		TileEntity tileEntity = _lootEntityId == -1 ? World.GetTileEntity(_clrIdx, _pos) : null;
		TileEntityLootContainer te = tileEntity as TileEntityLootContainer;
		object key = tileEntity != null ? (object)tileEntity : _lootEntityId;
		bool local = _entityIdThatOpened == World.GetLocalPlayerId();
		int holder;
		if (lockedContainers.TryGetValue(key, out holder) && holder != _entityIdThatOpened && World.GetEntity(holder) != null)
		{
			if (local)
			{
				ShowTooltip(Localization.Get("ttContainerInUse", string.Empty));
			}
			return;
		}
		lockedContainers[key] = _entityIdThatOpened;
		TileEntityVendingMachine trader = te as TileEntityVendingMachine;
		if (trader != null)
		{
			// A trader restocks from its TraderInfo as it opens; the local player deals with it.
			new TraderManager(World).TraderInventoryRequested(trader.TraderData, _entityIdThatOpened);
			if (local)
			{
				XUiM_Trader.Trader = trader.TraderData;
				XUiM_Trader.TraderTileEntity = trader;
				windowManager.Open("trader", true, false, true);
			}
			return;
		}
		if (local && tileEntity is TileEntityCampfire)
		{
			GUIWindowCampfire campfire = (GUIWindowCampfire)windowManager.GetWindow(GUIWindowCampfire.ID);
			campfire.SetTileEntityCampfire((TileEntityCampfire)tileEntity);
			windowManager.Open(campfire, false, false, true);
		}
		else if (local && tileEntity is TileEntityForge)
		{
			GUIWindowForge forge = (GUIWindowForge)windowManager.GetWindow(GUIWindowForge.ID);
			forge.SetTileEntityForge((TileEntityForge)tileEntity);
			windowManager.Open(forge, false, false, true);
		}
		if (te != null)
		{
			new LootManager(World).LootContainerOpened(te, _entityIdThatOpened);
			te.SetModified();
			QuestEventManager.Current.OpenedContainer(_entityIdThatOpened, _pos);
		}
		if (te != null && local)
		{
			GUIWindowChest chest = (GUIWindowChest)windowManager.GetWindow(GUIWindowChest.ID);
			chest.SetTileEntityChest(Localization.Get("lootContainer", string.Empty), te);
			windowManager.Open(chest, false, false, true);
		}
	}

	public void TEUnlockServer(int _clrIdx, Vector3i _pos, int _lootEntityId)
	{
		object key = _lootEntityId;
		if (_lootEntityId == -1)
		{
			key = World.GetTileEntity(_clrIdx, _pos);
		}
		if (key != null)
		{
			lockedContainers.Remove(key);
		}
	}

	// Chat and game messages: main/secondary are who sent or died and who killed.
	public void GameMessage(EnumGameMessages _type, EntityAlive _mainEntity, EntityAlive _secondaryEntity)
	{
		GameMessageServer(null, _type, string.Empty, _mainEntity != null ? _mainEntity.EntityName : string.Empty, false, _secondaryEntity != null ? _secondaryEntity.EntityName : string.Empty, false);
	}

	public void GameMessage(EnumGameMessages _type, string _msg, EntityAlive _sender)
	{
		GameMessageServer(null, _type, _msg, _sender != null ? _sender.EntityName : string.Empty, false, string.Empty, false);
	}

	// A message the mods let through is logged and shown in the chat window.
	public void GameMessageServer(ClientInfo _cInfo, EnumGameMessages _type, string _msg, string _mainName, bool _localizeMain, string _secondaryName, bool _localizeSecondary)
	{
		string blockedBy = ModManager.ChatMessage(_cInfo, _type, _msg, _mainName, _localizeMain, _secondaryName, _localizeSecondary);
		if (blockedBy != null)
		{
			Log.Out("Message blocked by mod " + blockedBy);
			return;
		}
		string main = _localizeMain ? Localization.Get(_mainName, string.Empty) : _mainName;
		string secondary = _localizeSecondary ? Localization.Get(_secondaryName, string.Empty) : _secondaryName;
		string message;
		switch (_type)
		{
		case EnumGameMessages.EntityWasKilled:
			message = string.IsNullOrEmpty(secondary) ? main + " died" : main + " was killed by " + secondary;
			break;
		case EnumGameMessages.JoinedGame:
			message = main + " joined the game";
			break;
		case EnumGameMessages.LeftGame:
			message = main + " left the game";
			break;
		case EnumGameMessages.ChangedTeam:
			message = main + " changed team";
			break;
		default:
			message = _msg;
			break;
		}
		bool chat = _type == EnumGameMessages.Chat;
		Log.Out(chat ? "Chat: '" + main + "': " + message : "GMSG: " + message);
		NGuiWindowChat chatWindow = (NGuiWindowChat)UnityEngine.Object.FindObjectOfType(typeof(NGuiWindowChat));
		if (chatWindow != null)
		{
			chatWindow.AddLine(chat ? main : string.Empty, message);
		}
	}

	// A kill by the local player counts for its quests.
	public void AwardKill(EntityAlive _killer, EntityAlive _killed)
	{
		if (_killer is EntityPlayerLocal)
		{
			QuestEventManager.Current.NPCKilled(_killed);
		}
	}

	public void AddDralemexServer(int _entityId, int _zombieKills, int _playerKills, int _otherTeamNumber, int _conditions)
	{
		EntityAlive entity = World.GetEntity(_entityId) as EntityAlive;
		if (entity != null)
		{
			entity.AddDralemex(0, _zombieKills, _playerKills, _otherTeamNumber, _conditions);
		}
	}

	public void SendPlayerACLInvite(PersistentPlayerData _other)
	{
		_other.Dispatch(persistentLocalPlayer, EnumPersistentPlayerDataReason.ACL_Invite);
	}

	// Accepting puts both players on each other's list of friends.
	public void ReplyToPlayerACLInvite(string _otherPlayerId, bool _bAccepted)
	{
		PersistentPlayerData other = persistentPlayers.GetPlayerData(_otherPlayerId);
		if (_bAccepted)
		{
			persistentLocalPlayer.AddPlayerToACL(_otherPlayerId);
			other.AddPlayerToACL(persistentLocalPlayer.PlayerId);
		}
		other.Dispatch(persistentLocalPlayer, _bAccepted ? EnumPersistentPlayerDataReason.ACL_AcceptedInvite : EnumPersistentPlayerDataReason.ACL_DeclinedInvite);
	}

	public void RemovePlayerFromACL(PersistentPlayerData _other)
	{
		persistentLocalPlayer.RemovePlayerFromACL(_other.PlayerId);
		_other.RemovePlayerFromACL(persistentLocalPlayer.PlayerId);
		_other.Dispatch(persistentLocalPlayer, EnumPersistentPlayerDataReason.ACL_Removed);
	}
}
