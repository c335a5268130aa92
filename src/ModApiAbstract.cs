/// <summary>
/// Class containing the mod api function hooks. Derived from.
/// </summary>
public abstract class ModApiAbstract : IModApi
{
	/// <summary>
	/// Takes no arguments and does nothing. Every hook below is an empty virtual, so a derived
	/// class overrides only the events it cares about and inherits harmless no-ops for the rest.
	/// ChatMessage is the one hook with a result: its default of true is what
	/// ModManager.ChatMessage reads as not suppressing. A derived class that leaves it alone
	/// therefore never blocks a chat message.
	/// </summary>
	public ModApiAbstract()
	{ }

	/// <summary>
	/// Called after all mods are loaded and Unity is set up
	/// </summary>
	public virtual void GameAwake()
	{ }

	/// <summary>
	/// Called after the game entered the StartGame state (basically a couple seconds after the player is loaded into the world)
	/// </summary>
	public virtual void GameStartDone()
	{ }

	/// <summary>
	/// Called every frame
	/// </summary>
	public virtual void GameUpdate()
	{ }

	/// <summary>
	/// Called after the game begins the shutdown procedure
	/// </summary>
	public virtual void GameShutdown()
	{ }

	/// <summary>
	/// Called when a player joins the game
	/// </summary>
	public virtual void PlayerLogin(ClientInfo _cInfo, string _compatibilityVersion)
	{ }

	/// <summary>
	/// Called when the player finished spawning into the world.
	/// </summary>
	public virtual void PlayerSpawning(ClientInfo _cInfo, int _chunkViewDim, PlayerProfile _playerProfile)
	{ }

	/// <summary>
	/// Called when the client disconnected from the server.
	/// </summary>
	public virtual void PlayerDisconnected(ClientInfo _cInfo, bool _bShutdown)
	{ }

	/// <summary>
	/// Fires right before the server writes player file data to disk
	/// </summary>
	public virtual void SavePlayerData(ClientInfo _cInfo, PlayerDataFile _playerDataFile)
	{ }

    /// <summary>
    /// Called when a ChatMessage was sent from the server. Return false in order to suppress the message..
    /// </summary>
    public virtual bool ChatMessage(ClientInfo _cInfo, EnumGameMessages _type, string _msg, string _mainName, bool _localizeMain, string _secondaryName, bool _localizeSecondary)
	{ return true; }

	/// <summary>
	/// Called when the client calculated the chunk colors
	/// </summary>
	public virtual void CalcChunkColorsDone(Chunk _chunk)
	{ }
}
