/*
 * Keeps a cache of game servers reported by the Steam master server client and draws one page of
 * them into a fixed pool of row objects. OnEnable registers GameServerCallback and asks for a
 * refresh, and each reported server is merged into serverInfos, keyed by its hash code. Every
 * frame Update calls PopulateServerListView, which filters the cache by the current search text,
 * sorts it by SortColumn and fills or hides the rows for the current page. Setting CurrentPage or
 * SortColumn repopulates at once. RefreshServerList clears the cache and greys out the refresh
 * button for a few seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class MonoGameBrowserServerList : MonoBehaviour
{
    public enum ServerListType
    {
        All,
        Favorites
    }

    /// <summary>
    /// With Favorites, GameServerCallback drops every server whose source is neither History nor
    /// Favorites.
    /// </summary>
    public ServerListType listType = ServerListType.All;

    public GameObject ServerRowPrefab;

    public Transform ServerListTransform;

    public UILabel PageUiLabel;

    public UILabel TotalServers;

    /// <summary>
    /// Taken from ServerListTransform in OnEnable; PopulateServerListView repositions it after
    /// filling rows, so OnEnable must run before the first populate.
    /// </summary>
    private NGUIServerGrid uiServerGrid;

    #region PagingData

    /// <summary>
    /// Recomputed on each populate as the filtered count divided by maxRowsPerPage, rounded up and
    /// never below 1.
    /// </summary>
    private int m_totalPageCount;

    public int TotalPageCount
    {
        get
        {
            return m_totalPageCount;
        }
    }


    /// <summary>
    /// Also the number of row children used per page: PopulateServerListView reads child indices 0
    /// to maxRowsPerPage - 1 under ServerListTransform, so that many children must exist.
    /// </summary>
    public int maxRowsPerPage = 100;

    /// <summary>
    /// Zero-based; the page label shows it plus one, so page 0 reads as page 1.
    /// </summary>
    private int m_currentPage;

    public int CurrentPage
    {
        get
        {
            return m_currentPage;
        }

        set
        {
            m_currentPage = value;
            // Redraws immediately rather than waiting for the next Update.
            PopulateServerListView();
        }
    }
    #endregion

    #region Sort Enumerations

    public enum ServerRowColumns
    {
        IsDedicated,
        IsFavorite,
        IsPasswordProtected,
        GameName,
        GameHost,
        LevelName,
        GameType,
        GameMode,
        CurrentPlayers,
        MaxPlayers,
        CountryCode,
        EACEnabled,
        /// <summary>
        /// Has no case in SortList, so choosing it keeps the fallback ordering by game name.
        /// </summary>
        Nothing
    }
    #endregion

    #region Sort Parameters

    /// <summary>
    /// Starts at the enum's first member, IsDedicated, so the first selection of any other column
    /// does not flip the direction.
    /// </summary>
    private ServerRowColumns m_lastSortColumn;

    /// <summary>
    /// SortList uses OrderByDescending when this is true and OrderBy when it is false, which is the
    /// starting state.
    /// </summary>
    private bool m_isAscending;

    // Server infos keyed by their hash code
    private Dictionary<int, GameServerInfo> serverInfos = new Dictionary<int, GameServerInfo>();

    /// <summary>
    /// Seconds the refresh button stays disabled after RefreshServerList starts
    /// RefreshButtonUpdate.
    /// </summary>
    private float delayBeforeColliderReenabled = 3.0f;
    /// <summary>
    /// Last search text given to PopulateServerListView; the parameterless overload, and so every
    /// Update, reuses it until RefreshServerList clears it.
    /// </summary>
    private string currentParsedSearchText = string.Empty;

    /// <summary>
    /// GameHost is the sort used before any column is chosen.
    /// </summary>
    private ServerRowColumns m_currentSortColumn = ServerRowColumns.GameHost;

    public ServerRowColumns SortColumn
    {
        get
        {
            return m_currentSortColumn;
        }

        set
        {
            m_currentSortColumn = value;

            // Selecting the same column twice in a row flips the direction, while switching to
            // another column keeps the current direction. Example: GameName then GameName flips
            // it, and a following MaxPlayers keeps it.
            if (m_lastSortColumn == m_currentSortColumn)
            {
                m_isAscending = !m_isAscending;
            }

            m_lastSortColumn = m_currentSortColumn;
            // Written to the field rather than through CurrentPage, so the list is redrawn only
            // once, by the next line.
            m_currentPage = 0;
            PopulateServerListView();
        }
    }

    #endregion

    #region UIGameBrowserRow Objects
    private Transform uiRefreshButton;

    #endregion

    #region Unity Steam Callbacks

    protected void OnEnable()
    {
        // Reset page layout
        m_currentPage = 0;


        // Cached here because PopulateServerListView calls Reposition on it every frame.
        uiServerGrid = ServerListTransform.gameObject.GetComponent<NGUIServerGrid>();

        #region Callbacks
        //Unity Steam Callback
        Steam.Masterserver.Client.RegisterGameServerCallbacks(GameServerCallback, GameServerDetailsCallback);

        #endregion

        // Results arrive later through GameServerCallback, so the counts below reflect only what
        // serverInfos already holds.
        Steam.Masterserver.Client.RefreshList();
        TotalServers.text = string.Format(Localization.Get("serverTotal"), serverInfos.Count);
        // Ceiling division: 250 servers at 100 per page gives (250 + 99) / 100 = 3 pages; an empty
        // cache gives 0, which is raised to 1 below.
        m_totalPageCount = (serverInfos.Count + maxRowsPerPage - 1) / maxRowsPerPage;

        if (m_totalPageCount == 0)
        {
            m_totalPageCount = 1;
        }

        PageUiLabel.text = string.Format(Localization.Get("statPage"), m_currentPage + 1, m_totalPageCount);

        // Looked up by path under the NGUI root; RefreshButtonDisable and RefreshButtonEnable do
        // nothing when the child path is not found.
        uiRefreshButton = GameObject.Find("NGUI").transform.FindChild("wdwGameBrowser/Content/BtnRefresh");
    }

    protected void OnDisable()
    {
        // Ends the master server session; the next OnEnable registers the callbacks and refreshes
        // again.
        Steam.Masterserver.Client.Disconnect();
    }

    void GameServerDetailsCallback(GameServerInfo info, bool success){
    }

    //Steam Callback
    private void GameServerCallback(GameServerInfo info, ServerListSource source)
    {
        // History and Favorites sources are always kept; every other source is ignored when this
        // list shows favorites only.
        switch (source)
        {
            case ServerListSource.History:
            case ServerListSource.Favorites:
                break;
            default:
                if (listType == ServerListType.Favorites)
                    return;
                break;
        }


        // A server is matched by hash code first, then by Equals.
        if (serverInfos.ContainsKey(info.GetHashCode())){
            GameServerInfo existing = serverInfos[info.GetHashCode()];
            // A repeat report of the same server only adds to the cached entry: favorite, friends
            // and LAN are set but never cleared here, and a history report copies the last-played
            // time. The new object is then discarded.
            if (info.Equals(existing)){
                if (info.IsFavorite)
                    existing.IsFavorite = true;

                if (info.IsFriends)
                    existing.IsFriends = true;

                if (info.IsHistory)
                    existing.LastPlayedLinux = info.LastPlayedLinux;

                if (info.IsLAN)
                    existing.IsLAN = true;

                return;
            }

            // Same hash but not Equals: the new server is logged and dropped, and the first one
            // stays in the cache.
            Log.Out("Server already added with same key: " + info.GetValue(GameInfoString.GameHost) + " " + serverInfos[info.GetHashCode()].GetValue(GameInfoString.GameHost));
        }
        else
        {
            serverInfos.Add(info.GetHashCode(), info);
        }
    }

    protected void Update()
    {
        // Re-filters, re-sorts and redraws the page every frame, which is how servers arriving
        // through GameServerCallback become visible.
        PopulateServerListView();
    }
    #endregion

    #region Sorting and Filtering Functions
    /// <summary>
    /// Sorts the list of game servers already filtered 
    /// Uses var currentSortColumn set by the sort button pressed
    /// Has a descending boolean to flip the sort order
    /// </summary>
    protected List<GameServerInfo> SortList(List<GameServerInfo> gameServerList)
    {
        List<GameServerInfo> sortedServers = new List<GameServerInfo>();

        // Every key is a string, so numbers and flags are turned into text below and compared the
        // same way; game name is the fallback for any column without a case.
        Func<GameServerInfo, string> orderSelector = (x) => x.GetValue(GameInfoString.GameName);
        Func<GameServerInfo, int> orderSelector2 = (x) => x.GetValue(GameInfoInt.Port);

        bool performSelectorTwo = false;

        switch (m_currentSortColumn)
        {

            case ServerRowColumns.GameName:
                orderSelector = (x) => x.GetValue(GameInfoString.GameName);
                break;

            case ServerRowColumns.CurrentPlayers:
                // Pads single digits with a leading zero so text order matches numeric order for 0
                // to 99: 5 becomes "05" and sorts before "12".
                orderSelector = (x) => x.GetValue(GameInfoInt.CurrentPlayers) >= 10 ? x.GetValue(GameInfoInt.CurrentPlayers).ToString() : "0" + x.GetValue(GameInfoInt.CurrentPlayers).ToString();
                break;

            case ServerRowColumns.GameMode:
                orderSelector = (x) => x.GetValue(GameInfoString.GameMode);
                break;

            case ServerRowColumns.GameType:
                orderSelector = (x) => x.GetValue(GameInfoString.GameType);
                break;

            case ServerRowColumns.IsDedicated:
                // Flags become "Y" or "N", so with OrderBy servers without the flag come first.
                orderSelector = (x) => x.GetValue(GameInfoBool.IsDedicated) ? "Y" : "N";
                break;

            case ServerRowColumns.IsPasswordProtected:
                orderSelector = (x) => x.GetValue(GameInfoBool.IsPasswordProtected) ? "Y" : "N";
                break;

            case ServerRowColumns.LevelName:
                orderSelector = (x) => x.GetValue(GameInfoString.LevelName);
                break;

            case ServerRowColumns.MaxPlayers:
                orderSelector = (x) => x.GetValue(GameInfoInt.MaxPlayers) >= 10 ? x.GetValue(GameInfoInt.MaxPlayers).ToString() : "0" + x.GetValue(GameInfoInt.MaxPlayers).ToString();
                break;

            case ServerRowColumns.CountryCode:
                orderSelector = (x) => x.GetValue(GameInfoString.CountryCode);
                break;

            case ServerRowColumns.GameHost:
                orderSelector = (x) => x.GetValue(GameInfoString.GameHost);
                break;

            case ServerRowColumns.IsFavorite:
                orderSelector = (x) => x.IsFavorite ? "Y" : "N";
                break;

            case ServerRowColumns.EACEnabled:
                orderSelector = (x) => x.GetValue(GameInfoBool.EACEnabled) ? "Y" : "N";
                break;
        }

        if (performSelectorTwo)
        {
            if (m_isAscending)
            {
                sortedServers = gameServerList.OrderByDescending(orderSelector2).ToList();
            }
            else
            {
                sortedServers = gameServerList.OrderBy(orderSelector2).ToList();
            }
        }
        else
        {
            if (m_isAscending)
            {
                sortedServers = gameServerList.OrderByDescending(orderSelector).ToList();
            }
            else
            {
                sortedServers = gameServerList.OrderBy(orderSelector).ToList();
            }
        }

        return sortedServers;
    }
    #endregion

    #region Server Refreshing

    protected IEnumerator RefreshButtonUpdate()
    {
        RefreshButtonDisable();
        // Keeps the button disabled for delayBeforeColliderReenabled seconds of scaled game time,
        // then re-enables it.
        yield return new WaitForSeconds(delayBeforeColliderReenabled);
        RefreshButtonEnable();
    }

    public void RefreshButtonDisable()
    {
        if(uiRefreshButton == null)
            return;

        // Turning off the BoxCollider stops NGUI clicks on the button, and the grey background
        // shows that state.
        uiRefreshButton.gameObject.GetComponent<BoxCollider>().enabled = false;
        uiRefreshButton.FindChild("sprButtonSelectedBackground").GetComponent<UISprite>().color = Color.grey;
    }

    public void RefreshButtonEnable()
    {
        if (uiRefreshButton == null)
            return;

        uiRefreshButton.gameObject.GetComponent<BoxCollider>().enabled = true;
        uiRefreshButton.FindChild("sprButtonSelectedBackground").GetComponent<UISprite>().color = Color.white;
    }

    public void RefreshServerList()
    {
        // Page and search text are reset before the cache is cleared, so the next Update draws
        // page 1 of an unfiltered, initially empty list that refills as callbacks arrive.
        m_currentPage = 0;
        currentParsedSearchText = string.Empty;

        StartCoroutine(RefreshButtonUpdate());

        serverInfos.Clear();
        Steam.Masterserver.Client.RefreshList();
    }

    public void FilterGameServers(string searchText)
    {
        PopulateServerListView(searchText);
    }

    #endregion

    #region Filtering

    /// <summary>
    /// Return all game servers that contain the string specified within their game name or host
    /// </summary>
    public List<GameServerInfo> Filtering(string searchText)
    {

        // Case-insensitive substring match on GameName or GameHost; an empty searchText matches
        // every cached server. Example: "pve" matches a host named "MyPvE".
        return serverInfos.Values.Where(a =>

            a.GetValue(GameInfoString.GameName).ToLower().Contains(searchText.ToLower()) ||
            a.GetValue(GameInfoString.GameHost).ToLower().Contains(searchText.ToLower())

        ).ToList();
    }
    #endregion

    #region Add/Remove Favorites

    public void RemoveFavorite(GameServerInfo gameInfo)
    {
        // Only asks the Steam client to remove the server when the entry is marked favorite.
        if(gameInfo.IsFavorite)
            Steam.Masterserver.Client.RemoveFavorite(gameInfo, false);
    }

    public void SaveServerAsFavorite(GameServerInfo gameInfo)
    {
        if (!gameInfo.IsFavorite)
            Steam.Masterserver.Client.AddFavorite(gameInfo, false);
    }

    #endregion

    public void PopulateServerListView()
    {
        PopulateServerListView(currentParsedSearchText);
    }

    #region Callback for refreshing view triggered from steam
    public void PopulateServerListView(string searchText)
    {
        currentParsedSearchText = searchText;
        // The total shows every cached server, while the page count below uses only the filtered
        // ones.
        TotalServers.text = string.Format(Localization.Get("serverTotal"), serverInfos.Count);        
        m_totalPageCount = Mathf.Max(1, (Filtering(searchText).Count + maxRowsPerPage - 1) / maxRowsPerPage);
        PageUiLabel.text = string.Format(Localization.Get("statPage"), m_currentPage + 1, m_totalPageCount);

        // With an empty cache the first 14 row children are hidden, so ServerListTransform needs
        // at least 14 children.
        if (serverInfos.Count == 0)
        {
            var i = 0;
            for (i = 0; i < 14; i++)
            {
                var child = ServerListTransform.GetChild(i).gameObject;
                var gameRow = child.GetComponent<MonoGameBrowserServerRow>();
                gameRow.HideGameInfo();
            }
        }

        // Filtering runs a second time here, and this result is what gets sorted and drawn.
        var unorderList = Filtering(searchText);

        // Sort Ordering
        List<GameServerInfo> orderedlist = SortList(unorderList);

        var r = 0;
        // Covers one page of sorted indices; with 100 per page, page 2 shows entries 200 to 299 in
        // children 0 to 99, and children past the end of the list are hidden.
        for (int i = m_currentPage * maxRowsPerPage; i < ((m_currentPage * maxRowsPerPage) + maxRowsPerPage); i++)
        {
            if (i < orderedlist.Count)
            {
                GameServerInfo gameServerInfo = orderedlist[i];

                var child = ServerListTransform.GetChild(r).gameObject;
                var gameRow = child.GetComponent<MonoGameBrowserServerRow>();

                gameRow.SetGameInfo(gameServerInfo);
            }
            else
            {
                var child = ServerListTransform.GetChild(r).gameObject;
                var gameRow = child.GetComponent<MonoGameBrowserServerRow>();

                gameRow.HideGameInfo();
            }

            r++;
        }

        uiServerGrid.Reposition();

        //Force in the NGUIServerGrid script
        uiServerGrid.repositionNow = true;
    }

    #endregion
}
