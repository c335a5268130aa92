/*
 * Runs a server-browser window. Servers reported by the Client callbacks are gathered into a
 * dictionary keyed by hash code, with a running count for each category, and one 22-row page is
 * shown, filtered by the selected category and the search text and ordered by the chosen column.
 * Clicks, input edits and callbacks never rebuild the rows themselves; they set listDirty, and
 * OnGUI rebuilds the visible page at most every 0.2 seconds, then recomputes the page buttons from
 * the filtered count. Selecting a row copies its address into the IP and port fields and requests
 * its details, which arrive through onGameServerDetailsCallback. Connecting goes through
 * actionManualConnect, which can stop at an anti-cheat warning or a password window before
 * connectToServer hands the server to ConnectionManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using static Steam.Masterserver;
using UnityEngine;

public class NGuiWdwConnectToServerV2 : MonoBehaviour, INGuiButtonOnClick
{
    /// <summary>
    /// Maps a key from GameServerInfo.GetDisplayValues to a localized label. Awake builds one
    /// detailsList row per value in this dictionary's enumeration order, and showServerInfo walks
    /// the pairs in that same order, so the row index and the entry line up.
    /// </summary>
    private readonly Dictionary<string, string> fileEditPages = new Dictionary<string, string>();
    /// <summary>
    /// Rows per page. serverList is pre-filled with this many empty rows, and OnGUI's page offset
    /// is currentPage times this value.
    /// </summary>
    private const int ServersPerPage = 22;
    /// <summary>
    /// Servers per category, indexed by EnumServerLists. It is adjusted around every change to a
    /// GameServerInfo's flags and shown through serverCountLabels at the same indexes.
    /// </summary>
    private int[] serverCounts = new int[6];
    private GUIWindowManager windowManager;
    private NGuiActionList serverList;
    private NGuiActionList detailsList;
    private NGuiActionList pageList;
    private NGuiActionList serverTypeList;
    private UILabel serverTypeLabel;
    private UILabel descriptionLabel;
    private UILabel hostLabel;
    private UILabel websiteLabel;
    private NGuiButtonWWW websiteButton;
    private UILabel[] serverCountLabels;
    /// <summary>
    /// Zero-based page number shown on the first of the five page buttons; button i shows page
    /// firstPage + i.
    /// </summary>
    private int firstPage;
    /// <summary>
    /// Zero-based page that OnGUI displays.
    /// </summary>
    private int currentPage;
    /// <summary>
    /// Set by markListDirty and cleared by OnGUI when it rebuilds the rows, so several changes in a
    /// row cost one rebuild.
    /// </summary>
    private bool listDirty;
    /// <summary>
    /// Time.realtimeSinceStartup of the last rebuild, used by OnGUI to space rebuilds at least 0.2
    /// seconds apart.
    /// </summary>
    private float lastListUpdate;
    private UIInput ipInput;
    private UIInput portInput;
    private UIInput searchInput;
    private UIButton connectButton;
    /// <summary>
    /// True only while selectServer writes the IP and port fields, so the change handler does not
    /// deselect the server being selected.
    /// </summary>
    private bool fillingConnectionFields;
    private UIButton favoriteButton;
    private Transform eacWarning;
    private Transform eacWarningClose;
    private Transform refreshButton;
    private UIToggle[] columnToggles;
    /// <summary>
    /// Only one of stringSort and intSort is non-null after sort runs; clearFilters sets both to
    /// null, which leaves the list in dictionary order (or history order for the History category).
    /// </summary>
    private Func<ServerEntry, string> stringSort;
    private Func<ServerEntry, int> intSort;
    /// <summary>
    /// Key for the History category's default order. Favorites map to int.MaxValue, so a descending
    /// sort puts them first, followed by the other servers with the largest LastPlayedLinux values
    /// first.
    /// </summary>
    private Func<ServerEntry, int> historySort;
    private bool refreshing;
    /// <summary>
    /// Keyed by GameServerInfo.GetHashCode, so a server reported more than once is merged into one
    /// entry rather than listed twice.
    /// </summary>
    private Dictionary<int, ServerEntry> servers = new Dictionary<int, ServerEntry>();
    /// <summary>
    /// Never below 1: updatePages gives 1 for a count of 0.
    /// </summary>
    private int pageCount = 1;
    private bool sortAscending = true;
    /// <summary>
    /// Column index of the active sort, or -1 when none; sort compares against it to decide whether
    /// a repeated click reverses direction.
    /// </summary>
    private int sortColumn = -1;
    /// <summary>
    /// Extra row predicates applied by OnGUI after the category filter, keyed by name so that
    /// setting a predicate again replaces it; updateFilter keeps the search predicate here.
    /// </summary>
    private Dictionary<string, Func<ServerEntry, bool>> filters = new Dictionary<string, Func<ServerEntry, bool>>();
   
    /// <summary>
    /// Caches the window's child widgets and wires every button, tooltip and input handler. The
    /// order in which actions are added matters: OnGUI casts serverTypeList.SelectedIdx to
    /// EnumServerLists, and deltaPage treats the page action index as an offset from firstPage.
    /// </summary>
    protected void Awake()
    {
        this.windowManager = (GUIWindowManager) UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager));
        // Each child is looked up by a name from A.IT.CC; Find returns null for a name that is
        // missing, so GetComponent would throw here during Awake.
        this.serverTypeLabel = base.transform.Find(A.IT.CC(298453)).GetComponent<UILabel>();
        this.hostLabel = base.transform.Find(A.IT.CC(298518)).GetComponent<UILabel>();
        this.descriptionLabel = base.transform.Find(A.IT.CC(298585)).GetComponent<UILabel>();
        this.websiteLabel = base.transform.Find(A.IT.CC(298666)).GetComponent<UILabel>();
        this.websiteButton = base.transform.Find(A.IT.CC(298666)).GetComponent<NGuiButtonWWW>();
        this.serverList = base.transform.Find(A.IT.CC(298733)).GetComponent<NGuiActionList>();
        this.detailsList = base.transform.Find(A.IT.CC(298780)).GetComponent<NGuiActionList>();
        this.serverTypeList = base.transform.Find(A.IT.CC(298835)).GetComponent<NGuiActionList>();
        // The six category actions are added in EnumServerLists order (Standard, Modded, Peer,
        // Friends, History, LAN), so list index and enum value match. Each delegate acts only on
        // selection, not on deselection.
        this.serverTypeList.Add(new NGuiAction(A.IT.CC(298900), A.IT.CC(298913), true).SetTooltip(A.IT.CC(298938)).SetSelectActionDelegate(delegate (bool _selected)
        {
            if (_selected)
            {
                this.onServerTypeClicked(EnumServerLists.Standard);
            }
        }));
        this.serverTypeList.Add(new NGuiAction(A.IT.CC(298983), A.IT.CC(298996), true).SetTooltip(A.IT.CC(299023)).SetSelectActionDelegate(delegate (bool _selected)
        {
            if (_selected)
            {
                this.onServerTypeClicked(EnumServerLists.Modded);
            }
        }));
        this.serverTypeList.Add(new NGuiAction(A.IT.CC(299064), A.IT.CC(299077), true).SetTooltip(A.IT.CC(299100)).SetSelectActionDelegate(delegate (bool _selected)
        {
            if (_selected)
            {
                this.onServerTypeClicked(EnumServerLists.Peer);
            }
        }));
        this.serverTypeList.Add(new NGuiAction(A.IT.CC(299135), A.IT.CC(299148), true).SetTooltip(A.IT.CC(299177)).SetSelectActionDelegate(delegate (bool _selected)
        {
            if (_selected)
            {
                this.onServerTypeClicked(EnumServerLists.Friends);
            }
        }));
        this.serverTypeList.Add(new NGuiAction(A.IT.CC(299218), A.IT.CC(299231), true).SetTooltip(A.IT.CC(299260)).SetSelectActionDelegate(delegate (bool _selected)
        {
            if (_selected)
            {
                this.onServerTypeClicked(EnumServerLists.History);
            }
        }));
        this.serverTypeList.Add(new NGuiAction(A.IT.CC(299307), A.IT.CC(299320), true).SetTooltip(A.IT.CC(299341)).SetSelectActionDelegate(delegate (bool _selected)
        {
            if (_selected)
            {
                this.onServerTypeClicked(EnumServerLists.LAN);
            }
        }));
        this.serverTypeList.Reposition();
        // Six labels, indexed like serverCounts and EnumServerLists, filled by
        // updateConnectionCounts.
        this.serverCountLabels = new UILabel[6];
        this.serverCountLabels[0] = base.transform.Find(A.IT.CC(299362)).GetComponent<UILabel>();
        this.serverCountLabels[1] = base.transform.Find(A.IT.CC(299423)).GetComponent<UILabel>();
        this.serverCountLabels[2] = base.transform.Find(A.IT.CC(299486)).GetComponent<UILabel>();
        this.serverCountLabels[3] = base.transform.Find(A.IT.CC(299545)).GetComponent<UILabel>();
        this.serverCountLabels[4] = base.transform.Find(A.IT.CC(299610)).GetComponent<UILabel>();
        this.serverCountLabels[5] = base.transform.Find(A.IT.CC(299675)).GetComponent<UILabel>();
        this.pageList = base.transform.Find(A.IT.CC(299732)).GetComponent<NGuiActionList>();
        // Five page buttons; each passes its position (0 to 4) to deltaPage, which adds firstPage
        // to get the page number.
        this.pageList.Add(new NGuiAction(A.IT.CC(37994), null, true).SetSelectActionDelegate(delegate (bool _selected)
        {
            if (_selected)
            {
                this.deltaPage(0);
            }
        }));
        this.pageList.Add(new NGuiAction(A.IT.CC(37988), null, true).SetSelectActionDelegate(delegate (bool _selected)
        {
            if (_selected)
            {
                this.deltaPage(1);
            }
        }));
        this.pageList.Add(new NGuiAction(A.IT.CC(37985), null, true).SetSelectActionDelegate(delegate (bool _selected)
        {
            if (_selected)
            {
                this.deltaPage(2);
            }
        }));
        this.pageList.Add(new NGuiAction(A.IT.CC(37991), null, true).SetSelectActionDelegate(delegate (bool _selected)
        {
            if (_selected)
            {
                this.deltaPage(3);
            }
        }));
        this.pageList.Add(new NGuiAction(A.IT.CC(299799), null, true).SetSelectActionDelegate(delegate (bool _selected)
        {
            if (_selected)
            {
                this.deltaPage(4);
            }
        }));
        // At first only the first page button is enabled, because the list is empty; updatePages
        // enables the others once OnGUI reports enough servers.
        this.pageList.Actions[1].SetEnabled(false);
        this.pageList.Actions[2].SetEnabled(false);
        this.pageList.Actions[3].SetEnabled(false);
        this.pageList.Actions[4].SetEnabled(false);
        UIButton cancelButton = base.transform.Find(A.IT.CC(299802)).GetComponent<UIButton>();
        cancelButton.onClick.Add(new EventDelegate(delegate ()
        {
            this.cancel();
        }));
        NGuiEventListener.Get(cancelButton.gameObject).onTooltip = delegate (GameObject _go, bool _show)
        {
            NGuiTooltip.ShowText((!_show) ? null : Localization.Get(A.IT.CC(302488), string.Empty));
        };
        // The refresh button both starts and stops a refresh (see actionSearchRefresh), and its
        // tooltip text follows the refreshing flag.
        this.refreshButton = base.transform.Find(A.IT.CC(299861));
        this.refreshButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
        {
            this.actionSearchRefresh();
        }));
        NGuiEventListener.Get(this.refreshButton.gameObject).onTooltip = delegate (GameObject _go, bool _show)
        {
            if (!_show)
            {
                NGuiTooltip.ShowText(null);
            }
            else if (this.refreshing)
            {
                NGuiTooltip.ShowText(Localization.Get(A.IT.CC(302513), string.Empty));
            }
            else
            {
                NGuiTooltip.ShowText(Localization.Get(A.IT.CC(302556), string.Empty));
            }
        };
        this.connectButton = base.transform.Find(A.IT.CC(299926)).GetComponent<UIButton>();
        this.connectButton.onClick.Add(new EventDelegate(delegate ()
        {
            this.actionManualConnect();
        }));
        NGuiEventListener.Get(this.connectButton.gameObject).onTooltip = delegate (GameObject _go, bool _show)
        {
            NGuiTooltip.ShowText((!_show) ? null : Localization.Get(A.IT.CC(302788), string.Empty));
        };
        this.favoriteButton = base.transform.Find(A.IT.CC(299991)).GetComponent<UIButton>();
        this.favoriteButton.onClick.Add(new EventDelegate(delegate ()
        {
            this.actionFavorite();
        }));
        // Favoriting requires a selected row; selectServer enables this button and unselectServer
        // disables it.
        this.favoriteButton.enabled = false;
        NGuiEventListener.Get(this.favoriteButton.gameObject).onTooltip = delegate (GameObject _go, bool _show)
        {
            // With no selected row the tooltip is hidden, whatever the value of _show.
            if (this.serverList.Selected != null)
            {
                GameServerInfo gameServerInfo = ((ServerEntry) this.serverList.Selected).ServerInfo;
                if (!_show)
                {
                    NGuiTooltip.ShowText(null);
                }
                else if (gameServerInfo.IsFavorite)
                {
                    NGuiTooltip.ShowText(Localization.Get(A.IT.CC(302605), string.Empty));
                }
                else
                {
                    NGuiTooltip.ShowText(Localization.Get(A.IT.CC(302648), string.Empty));
                }
            }
            else
            {
                NGuiTooltip.ShowText(null);
            }
        };
        // The toggles are listed in EnumColumns order, ServerName through Ping, which is also the
        // order of ServerEntry's columns 0 to 8.
        this.columnToggles = new UIToggle[]
        {
            base.transform.Find(A.IT.CC(300062)).GetComponent<UIToggle>(),
            base.transform.Find(A.IT.CC(300141)).GetComponent<UIToggle>(),
            base.transform.Find(A.IT.CC(300218)).GetComponent<UIToggle>(),
            base.transform.Find(A.IT.CC(300289)).GetComponent<UIToggle>(),
            base.transform.Find(A.IT.CC(300354)).GetComponent<UIToggle>(),
            base.transform.Find(A.IT.CC(300427)).GetComponent<UIToggle>(),
            base.transform.Find(A.IT.CC(300506)).GetComponent<UIToggle>(),
            base.transform.Find(A.IT.CC(300575)).GetComponent<UIToggle>(),
            base.transform.Find(A.IT.CC(300648)).GetComponent<UIToggle>()
        };
        UIToggle[] toggles = this.columnToggles;
        for (int i = 0; i < toggles.Length; i++)
        {
            // Lets every column toggle be off at once, which clearFilters relies on when it resets
            // all sort indicators.
            toggles[i].optionCanBeNone = true;
        }
        // Each header button re-sorts by its column; clicking the same header again reverses the
        // direction.
        base.transform.Find(A.IT.CC(300427)).GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
        {
            this.sort(EnumColumns.Difficulty);
        }));
        base.transform.Find(A.IT.CC(300506)).GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
        {
            this.sort(EnumColumns.Feral);
        }));
        base.transform.Find(A.IT.CC(300648)).GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
        {
            this.sort(EnumColumns.Ping);
        }));
        base.transform.Find(A.IT.CC(300575)).GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
        {
            this.sort(EnumColumns.Players);
        }));
        base.transform.Find(A.IT.CC(300354)).GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
        {
            this.sort(EnumColumns.ZombiesRun);
        }));
        base.transform.Find(A.IT.CC(300062)).GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
        {
            this.sort(EnumColumns.ServerName);
        }));
        base.transform.Find(A.IT.CC(300289)).GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
        {
            this.sort(EnumColumns.EAC);
        }));
        base.transform.Find(A.IT.CC(300218)).GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
        {
            this.sort(EnumColumns.Password);
        }));
        base.transform.Find(A.IT.CC(300141)).GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
        {
            this.sort(EnumColumns.World);
        }));
        NGuiEventListener.Get(base.transform.Find(A.IT.CC(300427)).gameObject).onTooltip = delegate (GameObject _go, bool _show)
        {
            NGuiTooltip.ShowText((!_show) ? null : Localization.Get(A.IT.CC(302817), string.Empty));
        };
        NGuiEventListener.Get(base.transform.Find(A.IT.CC(300506)).gameObject).onTooltip = delegate (GameObject _go, bool _show)
        {
            NGuiTooltip.ShowText((!_show) ? null : Localization.Get(A.IT.CC(302866), string.Empty));
        };
        NGuiEventListener.Get(base.transform.Find(A.IT.CC(300648)).gameObject).onTooltip = delegate (GameObject _go, bool _show)
        {
            NGuiTooltip.ShowText((!_show) ? null : Localization.Get(A.IT.CC(302905), string.Empty));
        };
        NGuiEventListener.Get(base.transform.Find(A.IT.CC(300575)).gameObject).onTooltip = delegate (GameObject _go, bool _show)
        {
            NGuiTooltip.ShowText((!_show) ? null : Localization.Get(A.IT.CC(302942), string.Empty));
        };
        NGuiEventListener.Get(base.transform.Find(A.IT.CC(300354)).gameObject).onTooltip = delegate (GameObject _go, bool _show)
        {
            NGuiTooltip.ShowText((!_show) ? null : Localization.Get(A.IT.CC(302985), string.Empty));
        };
        NGuiEventListener.Get(base.transform.Find(A.IT.CC(300062)).gameObject).onTooltip = delegate (GameObject _go, bool _show)
        {
            NGuiTooltip.ShowText((!_show) ? null : Localization.Get(A.IT.CC(303040), string.Empty));
        };
        NGuiEventListener.Get(base.transform.Find(A.IT.CC(300289)).gameObject).onTooltip = delegate (GameObject _go, bool _show)
        {
            NGuiTooltip.ShowText((!_show) ? null : Localization.Get(A.IT.CC(303089), string.Empty));
        };
        NGuiEventListener.Get(base.transform.Find(A.IT.CC(300218)).gameObject).onTooltip = delegate (GameObject _go, bool _show)
        {
            NGuiTooltip.ShowText((!_show) ? null : Localization.Get(A.IT.CC(303124), string.Empty));
        };
        NGuiEventListener.Get(base.transform.Find(A.IT.CC(300141)).gameObject).onTooltip = delegate (GameObject _go, bool _show)
        {
            NGuiTooltip.ShowText((!_show) ? null : Localization.Get(A.IT.CC(303169), string.Empty));
        };
        // Editing either connection field re-checks the connect button and, outside selectServer,
        // drops the current row selection, because the fields no longer describe that server.
        this.ipInput = base.transform.Find(A.IT.CC(300715)).GetComponent<UIInput>();
        this.ipInput.onChange.Add(new EventDelegate(delegate ()
        {
            this.verifyConnectionFields();
        }));
        this.portInput = base.transform.Find(A.IT.CC(300770)).GetComponent<UIInput>();
        this.portInput.onChange.Add(new EventDelegate(delegate ()
        {
            this.verifyConnectionFields();
        }));
        // Tab moves between the IP and port fields in both directions.
        this.ipInput.selectOnTab = this.portInput.gameObject;
        this.portInput.selectOnTab = this.ipInput.gameObject;
        this.searchInput = base.transform.Find(A.IT.CC(300829)).GetComponent<UIInput>();
        // Each change of the search text rebuilds the search predicate and returns to the first
        // page.
        this.searchInput.onChange.Add(new EventDelegate(delegate ()
        {
            this.updateFilter();
        }));
        this.eacWarning = base.transform.Find(A.IT.CC(300906));
        this.eacWarningClose = this.eacWarning.Find(A.IT.CC(297904));
        // This window handles the warning's close button through NGuiButtonOnClick.
        this.eacWarningClose.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        this.fileEditPages.Add(A.IT.CC(300947), Localization.Get(A.IT.CC(300982), string.Empty));
        this.fileEditPages.Add(A.IT.CC(177811), Localization.Get(A.IT.CC(301017), string.Empty));
        this.fileEditPages.Add(A.IT.CC(301048), Localization.Get(A.IT.CC(301077), string.Empty));
        this.fileEditPages.Add(A.IT.CC(301110), Localization.Get(A.IT.CC(301139), string.Empty));
        this.fileEditPages.Add(A.IT.CC(301182), Localization.Get(A.IT.CC(301229), string.Empty));
        this.fileEditPages.Add(A.IT.CC(301274), Localization.Get(A.IT.CC(301307), string.Empty));
        this.fileEditPages.Add(A.IT.CC(301352), Localization.Get(A.IT.CC(301379), string.Empty));
        this.fileEditPages.Add(A.IT.CC(301420), Localization.Get(A.IT.CC(301451), string.Empty));
        this.fileEditPages.Add(A.IT.CC(301504), Localization.Get(A.IT.CC(301527), string.Empty));
        this.fileEditPages.Add(A.IT.CC(301564), Localization.Get(A.IT.CC(301585), string.Empty));
        this.fileEditPages.Add(A.IT.CC(301620), Localization.Get(A.IT.CC(301653), string.Empty));
        this.fileEditPages.Add(A.IT.CC(301690), Localization.Get(A.IT.CC(301719), string.Empty));
        this.fileEditPages.Add(A.IT.CC(301760), Localization.Get(A.IT.CC(301795), string.Empty));
        this.fileEditPages.Add(A.IT.CC(301830), Localization.Get(A.IT.CC(301865), string.Empty));
        this.fileEditPages.Add(A.IT.CC(301900), Localization.Get(A.IT.CC(301923), string.Empty));
        this.fileEditPages.Add(A.IT.CC(301956), Localization.Get(A.IT.CC(301983), string.Empty));
        this.fileEditPages.Add(A.IT.CC(302016), Localization.Get(A.IT.CC(302051), string.Empty));
        this.fileEditPages.Add(A.IT.CC(302092), Localization.Get(A.IT.CC(302131), string.Empty));
        this.fileEditPages.Add(A.IT.CC(302172), Localization.Get(A.IT.CC(302209), string.Empty));
        this.fileEditPages.Add(A.IT.CC(302252), Localization.Get(A.IT.CC(302319), string.Empty));
        this.fileEditPages.Add(A.IT.CC(302368), Localization.Get(A.IT.CC(302437), string.Empty));
        // One detail row per label, with an empty value until showServerInfo fills it.
        foreach (string item in this.fileEditPages.Values)
        {
            this.detailsList.Add(new NGuiWdwConnectToServerV2.DetailEntry(item, string.Empty));
        }
        this.historySort = ((ServerEntry _entry) => (!_entry.ServerInfo.IsFavorite) ? _entry.ServerInfo.LastPlayedLinux : int.MaxValue);
        // Pre-creates ServersPerPage blank rows so OnGUI can always call SetAt on indexes 0 to 21.
        this.serverList.AddEmpty(ServersPerPage);
    }

    protected void Start()
    {
    }

    /// <summary>
    /// Resets the window each time it is shown: clears the detail labels and the search text,
    /// selects the Standard category, zeroes the counts, registers the server callbacks, starts a
    /// refresh, restores the last manual address from GamePrefs and clears any sort.
    /// </summary>
    protected void OnEnable()
    {
        this.hostLabel.text = string.Empty;
        this.descriptionLabel.text = string.Empty;
        this.websiteLabel.text = string.Empty;
        this.websiteButton.url = string.Empty;
        this.searchInput.value = string.Empty;
        // Selecting index 0 runs the Standard delegate, which resets the page and marks the list
        // dirty.
        this.serverTypeList.Select(0);
        for (int i = 0; i < this.serverCounts.Length; i++)
        {
            this.serverCounts[i] = 0;
        }
        UILabel[] labels = this.serverCountLabels;
        for (int i = 0; i < labels.Length; i++)
        {
            labels[i].text = A.IT.CC(82387);
        }
        // Callbacks must be registered before RefreshList, since discovered servers are reported
        // through them.
        Client.RegisterGameServerCallbacks(new GameServerFoundCallback(this.onGameServerFoundCallback), new GameServerDetailsCallback(this.onGameServerDetailsCallback));
        Client.RefreshList();
        // Update clears this flag once Client.IsRefreshing turns false.
        this.refreshing = true;
        this.ipInput.value = GamePrefs.GetString(EnumGamePrefs.ConnectToServerIP);
        this.portInput.value = GamePrefs.GetInt(EnumGamePrefs.ConnectToServerPort).ToString();
        this.clearFilters();
    }

    /// <summary>
    /// Tears down the browsing session: disconnects the client, drops every known server and
    /// filter, and blanks the detail rows.
    /// </summary>
    protected void OnDisable()
    {
        Client.Disconnect();
        this.servers.Clear();
        this.filters.Clear();
        foreach (NGuiAction action in this.detailsList.Actions)
        {
            DetailEntry detail = (DetailEntry) action;
            detail.clearText();
        }
        // The connect button is enabled only when verifyConnectionFields found a non-empty IP and
        // a port from 1 to 65535, so the address is saved only when it parsed.
        if (this.connectButton.enabled)
        {
            GamePrefs.Set(EnumGamePrefs.ConnectToServerIP, this.ipInput.value);
            GamePrefs.Set(EnumGamePrefs.ConnectToServerPort, int.Parse(this.portInput.value));
        }
    }

    protected void OnDestroy()
    {
    }

    /// <summary>
    /// Called for each server the client reports. A server already present is merged into the
    /// stored info; its category counts are removed before the merge and added after it, because
    /// the merge can change which categories it belongs to. For example, a server first reported as
    /// LAN and later also as a friend moves from counting only under LAN to counting under both.
    /// </summary>
    protected void onGameServerFoundCallback(GameServerInfo _gameServerInfo, ServerListSource _source)
    {
        int hashCode = _gameServerInfo.GetHashCode();
        if (this.servers.ContainsKey(hashCode))
        {
            GameServerInfo known = this.servers[hashCode].ServerInfo;
            this.connectionCountRemove(known);
            known.Merge(_gameServerInfo, _source);
            this.connectionCountAdd(known);
        }
        else
        {
            ServerEntry entry = new ServerEntry(_gameServerInfo);
            // The delegates capture the first GameServerInfo for this hash, which is also the
            // object kept in the entry and updated by later merges.
            entry.SetSelectActionDelegate(delegate (bool _selected)
            {
                if (_selected)
                {
                    this.selectServer(_gameServerInfo);
                }
            });
            // Double-clicking selects the server and connects at once, skipping the connect
            // button.
            entry.SetDoubleClickActionDelegate(delegate
            {
                this.selectServer(_gameServerInfo);
                this.actionManualConnect();
            });
            this.servers.Add(_gameServerInfo.GetHashCode(), entry);
            this.connectionCountAdd(_gameServerInfo);
        }
        // Labels are rewritten after every report so the six counts stay current during a refresh.
        this.updateConnectionCounts();
    }

    /// <summary>
    /// Adds one to the count of each category the server belongs to; a server can belong to
    /// several. When the category being added to is the one on screen, the list is marked dirty so
    /// the new server can show up.
    /// </summary>
    private void connectionCountAdd(GameServerInfo _gameServerInfo)
    {
        if (_gameServerInfo.IsDedicatedStock)
        {
            this.serverCounts[(int)EnumServerLists.Standard]++;
            if (this.serverTypeList.SelectedIdx == (int)EnumServerLists.Standard)
            {
                // With -1, updatePages returns without changing anything, so the page buttons are
                // recomputed only after OnGUI rebuilds the list with the filtered count.
                this.updatePages(-1);
                this.markListDirty();
            }
        }
        if (_gameServerInfo.IsDedicatedModded)
        {
            this.serverCounts[(int)EnumServerLists.Modded]++;
            if (this.serverTypeList.SelectedIdx == (int)EnumServerLists.Modded)
            {
                this.updatePages(-1);
                this.markListDirty();
            }
        }
        if (_gameServerInfo.IsPeerToPeer)
        {
            this.serverCounts[(int)EnumServerLists.Peer]++;
            if (this.serverTypeList.SelectedIdx == (int)EnumServerLists.Peer)
            {
                this.updatePages(-1);
                this.markListDirty();
            }
        }
        if (_gameServerInfo.IsFriends)
        {
            this.serverCounts[(int)EnumServerLists.Friends]++;
            if (this.serverTypeList.SelectedIdx == (int)EnumServerLists.Friends)
            {
                this.updatePages(-1);
                this.markListDirty();
            }
        }
        if (_gameServerInfo.IsFavoriteHistory)
        {
            this.serverCounts[(int)EnumServerLists.History]++;
            if (this.serverTypeList.SelectedIdx == (int)EnumServerLists.History)
            {
                this.updatePages(-1);
                this.markListDirty();
            }
        }
        if (_gameServerInfo.IsLAN)
        {
            this.serverCounts[(int)EnumServerLists.LAN]++;
            if (this.serverTypeList.SelectedIdx == (int)EnumServerLists.LAN)
            {
                this.updatePages(-1);
                this.markListDirty();
            }
        }
    }

    /// <summary>
    /// Mirror of connectionCountAdd without marking the list. Callers pair it with
    /// connectionCountAdd around any change to the server's flags so that each server is counted
    /// exactly once per category.
    /// </summary>
    private void connectionCountRemove(GameServerInfo _gameServerInfo)
    {
        if (_gameServerInfo.IsDedicatedStock)
        {
            this.serverCounts[(int)EnumServerLists.Standard]--;
        }
        if (_gameServerInfo.IsDedicatedModded)
        {
            this.serverCounts[(int)EnumServerLists.Modded]--;
        }
        if (_gameServerInfo.IsPeerToPeer)
        {
            this.serverCounts[(int)EnumServerLists.Peer]--;
        }
        if (_gameServerInfo.IsFriends)
        {
            this.serverCounts[(int)EnumServerLists.Friends]--;
        }
        if (_gameServerInfo.IsFavoriteHistory)
        {
            this.serverCounts[(int)EnumServerLists.History]--;
        }
        if (_gameServerInfo.IsLAN)
        {
            this.serverCounts[(int)EnumServerLists.LAN]--;
        }
    }

    /// <summary>
    /// Details can arrive for a server that is no longer selected; they are shown only if they
    /// belong to the current row.
    /// </summary>
    protected void onGameServerDetailsCallback(GameServerInfo _gameServerInfo, bool _success)
    {
        if (this.serverList.Selected != null && _gameServerInfo.Equals(((ServerEntry) this.serverList.Selected).ServerInfo))
        {
            this.showServerInfo(_gameServerInfo);
        }
    }

    /// <summary>
    /// Switching category clears the selection and returns to the first page button, so a page
    /// number from the previous category is not carried over.
    /// </summary>
    protected void onServerTypeClicked(EnumServerLists _eServerList)
    {
        this.serverTypeLabel.text = _eServerList.ToString().ToUpper();
        this.unselectServer();
        this.firstPage = 0;
        this.pageList.Select(0);
        this.updatePages(-1);
        this.markListDirty();
    }

    /// <summary>
    /// Moves to the page under a page button and slides the five-button window so the chosen page
    /// sits in the middle where possible, without running past the first or last page. For example,
    /// with firstPage 0 and pageCount 10, button 4 gives currentPage 4 and lastPage min(6, 9) = 6,
    /// so firstPage becomes min(2, 6 - 4) = 2 and the buttons show pages 2 to 6. With firstPage 1
    /// and pageCount 6, button 4 gives currentPage 5, lastPage 5 and firstPage min(3, 1) = 1, so
    /// the window does not move.
    /// </summary>
    private void deltaPage(int _pageButtonIdx)
    {
        // Reselecting the page already shown does nothing.
        if (this.currentPage != this.firstPage + _pageButtonIdx)
        {
            this.currentPage = this.firstPage + _pageButtonIdx;
            this.firstPage = Utils.FastMax(this.currentPage - 2, 0);
            int lastPage = Utils.FastMin(this.currentPage + 2, this.pageCount - 1);
            this.firstPage = Utils.FastMax(0, Utils.FastMin(this.firstPage, lastPage - 4));
            this.updatePages(-1);
            this.markListDirty();
        }
    }

    /// <summary>
    /// Closes this window, reopens the title menu and clears the selection.
    /// </summary>
    private void cancel()
    {
        this.windowManager.Close(EnumNGUIWindow.ConnectToServer.ToString());
        this.windowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), true, false, true);
        this.unselectServer();
    }

    /// <summary>
    /// Works as a toggle: while a refresh is running it stops it and keeps the servers found so
    /// far; otherwise it clears sorting, every server and every count before starting a new
    /// refresh.
    /// </summary>
    private void actionSearchRefresh()
    {
        if (Client.IsRefreshing)
        {
            Client.StopRefreshing();
            this.refreshing = false;
            return;
        }
        this.clearFilters();
        this.clearServerList();
        this.refreshing = true;
        Client.RefreshList();
    }

    /// <summary>
    /// Connects to the selected row, or, with no selection, to the address typed into the IP and
    /// port fields. The server is stored as ConnectionManager.LastGameServerInfo before any check,
    /// because connectToServer, reached directly or later from the password window, reads it from
    /// there.
    /// </summary>
    private void actionManualConnect()
    {
        GameServerInfo gameServerInfo;
        if (this.serverList.Selected != null)
        {
            gameServerInfo = ((ServerEntry) this.serverList.Selected).ServerInfo;
        }
        else
        {
            string host = this.ipInput.value;
            long hostAsNumber = 0L;
            // When the text is all digits once one substring is removed, it is used as the host as
            // typed; any other text is resolved through DNS.
            if (!long.TryParse(host.Replace(A.IT.CC(21686), string.Empty), out hostAsNumber))
            {
                IPHostEntry hostEntry;
                try
                {
                    hostEntry = Dns.GetHostEntry(host);
                }
                catch (SocketException ex)
                {
                    Log.Out(A.IT.CC(302742) + host + A.IT.CC(302781) + ex);
                    return;
                }
                // A lookup that succeeds with no addresses also stops the connect, with only a log
                // line.
                if (hostEntry.AddressList.Length <= 0)
                {
                    Log.Out(A.IT.CC(302685));
                    return;
                }
                // When DNS returns several addresses, the first one is used.
                host = hostEntry.AddressList[0].ToString();
            }
            gameServerInfo = new GameServerInfo();
            gameServerInfo.SetValue(GameInfoString.IP, host);
            // The port field is parsed directly; the connect button that leads here is enabled
            // only when verifyConnectionFields accepted it.
            gameServerInfo.SetValue(GameInfoInt.Port, int.Parse(this.portInput.value));
        }
        SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo = gameServerInfo;
        // A server that needs anti-cheat cannot be joined while the local anti-cheat client is
        // off; the warning is shown instead, and the connect is abandoned.
        if (!SingletonMonoBehaviour<EACClient>.Instance.IsAntiCheatEnabled() && gameServerInfo.GetValue(GameInfoBool.EACEnabled))
        {
            this.eacWarning.gameObject.SetActive(true);
            return;
        }
        // A password is asked for when the server reports one or a password is cached for it; the
        // window starts with the cached password and calls connectToServer on confirm, while its
        // cancel delegate does nothing.
        if (gameServerInfo.GetValue(GameInfoBool.IsPasswordProtected) || gameServerInfo.IsPasswordCached())
        {
            Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.ServerPassword);
            NGuiWdwServerPassword passwordWindow = window.GetComponent<NGuiWdwServerPassword>();
            this.windowManager.Open(EnumNGUIWindow.ServerPassword.ToString(), false, false, true);
            passwordWindow.SetPasswordWindow(false, gameServerInfo.GetPassword(), new Action<string>(this.connectToServer), delegate
            {
            });
            return;
        }
        this.connectToServer(string.Empty);
    }

    /// <summary>
    /// Toggles the favorite flag of the selected server. Counts are removed before and added after
    /// the flag flips, because favoriting can move the server into or out of the History category.
    /// The change is then sent to Client and the row is redrawn for the favorite icon.
    /// </summary>
    private void actionFavorite()
    {
        if (this.serverList.Selected == null)
        {
            return;
        }
        GameServerInfo info;
        info = ((ServerEntry) this.serverList.Selected).ServerInfo;
        this.connectionCountRemove(info);
        info.IsFavorite = !info.IsFavorite;
        this.connectionCountAdd(info);
        this.updateConnectionCounts();
        if (info.IsFavorite)
        {
            Client.AddFavorite(info, false);
        }
        else
        {
            Client.RemoveFavorite(info, false);
        }
        this.serverList.Selected.UpdateUI();
    }

    /// <summary>
    /// Runs on every change to the IP or port field. An edit by the user drops the current
    /// selection so that a connect uses the typed address; edits from selectServer do not. The
    /// connect button is enabled only for a non-empty IP and a port from 1 to 65535; text that does
    /// not parse leaves port at 0, which disables it.
    /// </summary>
    private void verifyConnectionFields()
    {
        if (!this.fillingConnectionFields)
        {
            this.unselectServer();
        }
        int port = -1;
        int.TryParse(this.portInput.value, out port);
        this.connectButton.enabled = (this.ipInput.value.Length > 0 && port > 0 && port <= 65535);
    }

    /// <summary>
    /// Final step of every connect: stops the refresh, saves the password (possibly empty) on
    /// LastGameServerInfo, closes this window and asks ConnectionManager to connect. Also used as
    /// the password window's confirm callback.
    /// </summary>
    public void connectToServer(string _password)
    {
        Client.StopRefreshing();
        this.refreshing = false;
        if (SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo != null)
        {
            SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo.SavePassword(_password);
        }
        this.windowManager.Close(EnumNGUIWindow.ConnectToServer.ToString());
        SingletonMonoBehaviour<ConnectionManager>.Instance.Connect(SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo);
    }

    /// <summary>
    /// Only the anti-cheat warning's close button is wired here; it hides the warning and leaves
    /// the window open.
    /// </summary>
    public void NGuiButtonOnClick(Transform _t)
    {
        if (_t == this.eacWarningClose)
        {
            this.eacWarning.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Case-insensitive substring match on the server's host name; an empty search removes the
    /// predicate. The search text is lowercased once here and captured by the lambda, while each
    /// host name is lowercased on each check.
    /// </summary>
    private void updateFilter()
    {
        if (this.searchInput.value.Length > 0)
        {
            string search = this.searchInput.value.ToLower();
            this.filters[A.IT.CC(177828)] = ((ServerEntry _entry) => _entry.ServerInfo.GetValue(GameInfoString.GameHost).ToLower().Contains(search));
        }
        else
        {
            this.filters.Remove(A.IT.CC(177828));
        }
        this.firstPage = 0;
        this.pageList.Select(0);
        this.updatePages(-1);
        this.markListDirty();
    }

    /// <summary>
    /// Fills the connection fields from the server and enables favoriting. The detail panel is
    /// blanked until the requested details come back through onGameServerDetailsCallback.
    /// </summary>
    private void selectServer(GameServerInfo _gameServerInfo)
    {
        this.fillingConnectionFields = true;
        this.ipInput.value = _gameServerInfo.GetValue(GameInfoString.IP);
        this.portInput.value = _gameServerInfo.GetValue(GameInfoInt.Port).ToString();
        this.fillingConnectionFields = false;
        this.favoriteButton.enabled = true;
        this.showServerInfo(null);
        Client.GetGameServerInfo(_gameServerInfo);
    }

    /// <summary>
    /// Select(-1) leaves no row selected; the detail panel is cleared and favoriting is disabled to
    /// match.
    /// </summary>
    private void unselectServer()
    {
        this.serverList.Select(-1);
        this.showServerInfo(null);
        this.favoriteButton.enabled = false;
    }

    /// <summary>
    /// Forgets every server and zeroes the counts, then returns to the first page; the count labels
    /// keep their old text until the next server report calls updateConnectionCounts.
    /// </summary>
    private void clearServerList()
    {
        this.servers.Clear();
        for (int i = 0; i < this.serverCounts.Length; i++)
        {
            this.serverCounts[i] = 0;
        }
        this.firstPage = 0;
        this.pageList.Select(0);
        this.updatePages(-1);
        this.markListDirty();
    }

    /// <summary>
    /// Drops the column sort and unticks every column toggle; search and category filtering are not
    /// affected.
    /// </summary>
    private void clearFilters()
    {
        this.stringSort = null;
        this.intSort = null;
        this.sortColumn = -1;
        UIToggle[] toggles = this.columnToggles;
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].value = false;
        }
    }

    /// <summary>
    /// Picks a key for the column (a string key for name and world, an int key for the rest, with
    /// booleans mapped to 0 or 1) and stops any running refresh. A repeated click on the same
    /// column reverses the order and a new column starts ascending; for example, Ping then Ping
    /// again gives descending ping.
    /// </summary>
    private void sort(EnumColumns _column)
    {
        Client.StopRefreshing();
        this.refreshing = false;
        switch (_column)
        {
            case EnumColumns.ServerName:
                this.stringSort = ((ServerEntry _entry) => _entry.ServerInfo.GetValue(GameInfoString.GameHost));
                this.intSort = null;
                break;
            case EnumColumns.World:
                this.stringSort = ((ServerEntry _entry) => _entry.ServerInfo.GetValue(GameInfoString.LevelName));
                this.intSort = null;
                break;
            case EnumColumns.Password:
                this.stringSort = null;
                this.intSort = ((ServerEntry _entry) => (!_entry.ServerInfo.GetValue(GameInfoBool.IsPasswordProtected)) ? 0 : 1);
                break;
            case EnumColumns.EAC:
                this.stringSort = null;
                this.intSort = ((ServerEntry _entry) => (!_entry.ServerInfo.GetValue(GameInfoBool.EACEnabled)) ? 0 : 1);
                break;
            case EnumColumns.ZombiesRun:
                this.stringSort = null;
                this.intSort = ((ServerEntry _entry) => _entry.ServerInfo.GetValue(GameInfoInt.ZombiesRun));
                break;
            case EnumColumns.Difficulty:
                this.stringSort = null;
                this.intSort = ((ServerEntry _entry) => _entry.ServerInfo.GetValue(GameInfoInt.GameDifficulty));
                break;
            case EnumColumns.Feral:
                this.stringSort = null;
                this.intSort = ((ServerEntry _entry) => _entry.ServerInfo.GetValue(GameInfoInt.EnemyDifficulty));
                break;
            case EnumColumns.Players:
                this.stringSort = null;
                this.intSort = ((ServerEntry _entry) => _entry.ServerInfo.GetValue(GameInfoInt.CurrentPlayers));
                break;
            case EnumColumns.Ping:
                this.stringSort = null;
                this.intSort = ((ServerEntry _entry) => _entry.ServerInfo.GetValue(GameInfoInt.Ping));
                break;
        }
        if (this.sortColumn == (int)_column)
        {
            this.sortAscending = !this.sortAscending;
        }
        else
        {
            this.sortAscending = true;
        }
        this.sortColumn = (int)_column;
        this.firstPage = 0;
        this.pageList.Select(0);
        this.markListDirty();
    }

    /// <summary>
    /// Fills the host, description, website and detail rows from the server, or blanks them all for
    /// null. Detail rows are matched to fileEditPages by position, and keys missing from the
    /// server's display values leave their row empty.
    /// </summary>
    private void showServerInfo(GameServerInfo _gameServerInfo)
    {
        this.hostLabel.text = string.Empty;
        this.descriptionLabel.text = string.Empty;
        this.websiteLabel.text = string.Empty;
        this.websiteButton.url = string.Empty;
        if (_gameServerInfo != null)
        {
            this.hostLabel.text = _gameServerInfo.GetValue(GameInfoString.GameHost);
            this.descriptionLabel.text = _gameServerInfo.GetValue(GameInfoString.ServerDescription);
            this.websiteLabel.text = _gameServerInfo.GetValue(GameInfoString.ServerWebsiteURL);
            this.websiteButton.url = _gameServerInfo.GetValue(GameInfoString.ServerWebsiteURL);
            Dictionary<string, string> displayValues = _gameServerInfo.GetDisplayValues();
            int detailIdx = 0;
            foreach (KeyValuePair<string, string> page in this.fileEditPages)
            {
                DetailEntry detail = (DetailEntry) this.detailsList.Actions[detailIdx];
                if (displayValues.ContainsKey(page.Key))
                {
                    // This one entry holds a world time, parsed as ulong and shown in a days,
                    // hours and minutes format; ulong.Parse throws if the value is not a number.
                    if (page.Key.Equals(A.IT.CC(300947)))
                    {
                        ulong worldTime = ulong.Parse(displayValues[page.Key]);
                        detail.setMarqText(string.Format(A.IT.CC(130772), GameUtils.WorldTimeToDays(worldTime), GameUtils.WorldTimeToHours(worldTime), GameUtils.WorldTimeToMinutes(worldTime)));
                    }
                    else
                    {
                        detail.setMarqText(displayValues[page.Key]);
                    }
                }
                else
                {
                    detail.clearText();
                }
                detailIdx++;
            }
        }
        else
        {
            foreach (NGuiAction action in this.detailsList.Actions)
            {
                DetailEntry detail = (DetailEntry) action;
                detail.clearText();
            }
        }
        // Repositions the details list after its values change.
        this.detailsList.Reposition();
    }

    /// <summary>
    /// Writes each count into the label at the same index.
    /// </summary>
    private void updateConnectionCounts()
    {
        for (int i = 0; i < this.serverCountLabels.Length; i++)
        {
            this.serverCountLabels[i].text = this.serverCounts[i].ToString();
        }
    }

    /// <summary>
    /// Recomputes the page count from a filtered server count and refreshes the five page buttons.
    /// Negative counts, including the default, return immediately. The count rounds up: 45 servers
    /// give (44 / 22) + 1 = 3 pages, 22 give 1, and 0 gives 1 because -1 / 22 truncates to 0.
    /// </summary>
    private void updatePages(int _count = -1)
    {
        if (_count < 0)
        {
            return;
        }
        this.pageCount = (_count - 1) / ServersPerPage + 1;
        for (int i = 0; i < this.pageList.Count; i++)
        {
            // Buttons show one-based page numbers, and buttons past the last page are disabled.
            this.pageList.Actions[i].SetText(string.Format(A.IT.CC(199918), this.firstPage + i + 1));
            this.pageList.Actions[i].SetEnabled((this.firstPage + i < this.pageCount));
        }
        // Re-highlights the current page's button, whose index is currentPage - firstPage.
        this.pageList.Select(this.currentPage - this.firstPage);
    }

    private void markListDirty()
    {
        this.listDirty = true;
    }

    /// <summary>
    /// Keeps the refreshing flag in step with the client and animates the refresh button: ping-pong
    /// while refreshing, and Once when idle so the running tween can finish.
    /// </summary>
    protected void Update()
    {
        if (this.refreshing && !Client.IsRefreshing)
        {
            this.refreshing = false;
        }
        TweenColor refreshTween = this.refreshButton.GetComponent<TweenColor>();
        refreshTween.style = ((!this.refreshing) ? UITweener.Style.Once : UITweener.Style.PingPong);
        if (this.refreshing)
        {
            refreshTween.duration = 1f;
            refreshTween.enabled = true;
        }
    }

    /// <summary>
    /// Rebuilds the visible rows when the list is dirty and at least 0.2 seconds of real time have
    /// passed; a change within that window stays pending until a later OnGUI call. Servers are
    /// filtered by category and then by every named predicate, ordered, cut to the current page and
    /// written into the fixed rows, and updatePages then gets the filtered count.
    /// </summary>
    protected void OnGUI()
    {
        if (listDirty && Time.realtimeSinceStartup - lastListUpdate > 0.2f)
        {
            lastListUpdate = Time.realtimeSinceStartup;
            listDirty = false;
            // Zero-based offset of the page: page 2 starts at index 44 and shows indexes 44 to 65.
            int firstIdx = currentPage * ServersPerPage;
            List<ServerEntry> shownServers = servers.Values.ToList();
            EnumServerLists serverType = (EnumServerLists)serverTypeList.SelectedIdx;
            Func<ServerEntry, bool> typeFilter;
            switch (serverType)
            {
                case EnumServerLists.Standard:
                    typeFilter = ((ServerEntry _entry) => _entry.ServerInfo.IsDedicatedStock);
                    break;
                case EnumServerLists.Modded:
                    typeFilter = ((ServerEntry _entry) => _entry.ServerInfo.IsDedicatedModded);
                    break;
                case EnumServerLists.Peer:
                    typeFilter = ((ServerEntry _entry) => _entry.ServerInfo.IsPeerToPeer);
                    break;
                case EnumServerLists.Friends:
                    typeFilter = ((ServerEntry _entry) => _entry.ServerInfo.IsFriends);
                    break;
                case EnumServerLists.History:
                    typeFilter = ((ServerEntry _entry) => _entry.ServerInfo.IsFavoriteHistory);
                    break;
                case EnumServerLists.LAN:
                    typeFilter = ((ServerEntry _entry) => _entry.ServerInfo.IsLAN);
                    break;
                default:
                    typeFilter = null;
                    break;
            }
            // The category predicate matches the flags counted in connectionCountAdd, so the tab's
            // count label and its filtered list agree before the search filter is applied.
            shownServers = shownServers.Where(typeFilter).ToList();
            foreach (Func<ServerEntry, bool> filter in this.filters.Values)
            {
                shownServers = shownServers.Where(filter).ToList();
            }
            // History without a column sort uses historySort; a column sort replaces this order.
            if (serverType == EnumServerLists.History && this.intSort == null && this.stringSort == null)
            {
                shownServers = shownServers.OrderByDescending(this.historySort).ToList();
            }
            if (this.intSort != null)
            {
                if (this.sortAscending)
                {
                    shownServers = shownServers.OrderBy(this.intSort).ToList();
                }
                else
                {
                    shownServers = shownServers.OrderByDescending(this.intSort).ToList();
                }
            }
            if (this.stringSort != null)
            {
                if (this.sortAscending)
                {
                    shownServers = shownServers.OrderBy(this.stringSort).ToList();
                }
                else
                {
                    shownServers = shownServers.OrderByDescending(this.stringSort).ToList();
                }
            }
            // Rows past the end of the filtered list are blanked. A row already holding the same
            // entry object is only redrawn, so unchanged rows are not replaced.
            for (int i = 0; i < ServersPerPage; i++)
            {
                if (i + firstIdx < shownServers.Count)
                {
                    if (this.serverList.Actions[i] != shownServers[i + firstIdx])
                    {
                        this.serverList.SetAt(i, shownServers[i + firstIdx]);
                    }
                    else
                    {
                        this.serverList.Actions[i].UpdateUI();
                    }
                }
                else
                {
                    this.serverList.SetAt(i, null);
                }
            }
            this.serverList.Reposition();
            this.updatePages(shownServers.Count);
        }
    }

    /// <summary>
    /// Column indexes, in the same order as columnToggles and ServerEntry's columns.
    /// </summary>
    public enum EnumColumns
    {
        ServerName,
        World,
        Password,
        EAC,
        ZombiesRun,
        Difficulty,
        Feral,
        Players,
        Ping,
        Favorite
    }

    /// <summary>
    /// Category indexes, shared by serverTypeList, serverCounts and serverCountLabels.
    /// </summary>
    public enum EnumServerLists
    {
        Standard,
        Modded,
        Peer,
        Friends,
        History,
        LAN
    }

    /// <summary>
    /// One server row. The base action gets the host name as its text; the column methods supply
    /// the other cells from the live ServerInfo, so a merged or refreshed server shows new values
    /// on UpdateUI.
    /// </summary>
    private class ServerEntry : NGuiAction
    {
        public GameServerInfo ServerInfo;

        public ServerEntry(GameServerInfo _gameServerInfo) : base(_gameServerInfo.GetValue(GameInfoString.GameHost), null, true)
        {
            this.ServerInfo = _gameServerInfo;
        }

        public override int GetColumnCount()
        {
            return 9;
        }

        public override string GetColumnText(int _col)
        {
            // A server that gave no response shows the same fixed text in every text column.
            if (this.ServerInfo.IsNoResponse)
            {
                return A.IT.CC(281136);
            }
            switch (_col)
            {
                case 1:
                    return this.ServerInfo.GetValue(GameInfoString.LevelName);
                case 5:
                    {
                        // GameDifficulty is shown one higher, so 0 appears as 1.
                        return (this.ServerInfo.GetValue(GameInfoInt.GameDifficulty) + 1).ToString();
                    }
                case 7:
                    // Current and maximum players are formatted together into one cell.
                    return string.Format(A.IT.CC(303216), this.ServerInfo.GetValue(GameInfoInt.CurrentPlayers), this.ServerInfo.GetValue(GameInfoInt.MaxPlayers));
                case 8:
                    return this.ServerInfo.GetValue(GameInfoInt.Ping).ToString();
            }
            return null;
        }

        public override string GetColumnIcon(int _col)
        {
            switch (_col)
            {
                case 2:
                    return (!this.ServerInfo.GetValue(GameInfoBool.IsPasswordProtected)) ? null : A.IT.CC(303235);
                case 3:
                    return (!this.ServerInfo.GetValue(GameInfoBool.EACEnabled)) ? null : A.IT.CC(303262);
                // ZombiesRun values 0 and 1 have their own icons; every other value shares a
                // third.
                case 4:
                    switch (this.ServerInfo.GetValue(GameInfoInt.ZombiesRun))
                    {
                        case 0:
                            return A.IT.CC(303287);
                        case 1:
                            return A.IT.CC(303320);
                        default:
                            return A.IT.CC(303357);
                    }
                case 6:
                    // The feral icon appears only when EnemyDifficulty is exactly 1.
                    return (this.ServerInfo.GetValue(GameInfoInt.EnemyDifficulty) != 1) ? null : A.IT.CC(303396);
                case 9:
                    return (!this.ServerInfo.IsFavorite) ? null : A.IT.CC(223307);
            }
            return null;
        }
    }

    /// <summary>
    /// One row of the detail panel: a fixed label from the constructor and a value column that
    /// showServerInfo sets or clears.
    /// </summary>
    private class DetailEntry : NGuiAction
    {
        private string value;

        public DetailEntry(string _text, string _value) : base(_text, null)
        {
            this.value = _value;
        }

        public override int GetColumnCount()
        {
            return 1;
        }

        public override string GetColumnText(int _col)
        {
            return this.value;
        }

        /// <summary>
        /// Empties the value and redraws the row.
        /// </summary>
        public void clearText()
        {
            this.value = string.Empty;
            this.UpdateUI();
        }

        /// <summary>
        /// Sets the value and redraws the row.
        /// </summary>
        public void setMarqText(string _text)
        {
            this.value = _text;
            this.UpdateUI();
        }
    }
}
