/*
 * Manages a fixed pool of local players' input action sets on a Unity component kept on a
 * persistent helper GameObject. Init finds or creates that object, makes sure it has a
 * CustomInControlManager, and adds this component. Awake then claims the static instance and
 * builds the global action set, one PlayerActionsLocal per slot up to cMaxPlayers, and read-only
 * views over the internal lists. Players move between an inactive list ordered by PlayerId and an
 * active list through GetInactivePlayer and ReleasePlayer. Lookup helpers map an id, an input
 * device or a joystick id to a player.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using InControl;
using UnityEngine;

public partial class PlayerInputManager : MonoBehaviour
{
    public const uint cMaxPlayers = 1;  // @NOTE: changing this number can potentially break controller cycling logic for other platforms

    private static PlayerInputManager m_instance;

    public static void Init()
    {
        // Unity's overloaded bool test also treats a destroyed instance as absent.
        if (!m_instance)
        {
            Log.Out("PlayerInputManager Init");

            // Reuses an existing object with this name; otherwise it creates one and marks it to
            // survive scene loads.
            GameObject singletonContainer = GameObject.Find("PC_HELPER");
            if( singletonContainer == null )
            {
                singletonContainer = new GameObject("PC_HELPER");
                DontDestroyOnLoad(singletonContainer);
            }
            CustomInControlManager inControlManager = singletonContainer.GetComponent<CustomInControlManager>();

            if ( inControlManager == null )
            {
                inControlManager = singletonContainer.AddComponent<CustomInControlManager>();
            }
            // Adding the component to the active object runs its Awake right away, and Awake sets
            // m_instance.
            PlayerInputManager playerInputManager = singletonContainer.AddComponent<PlayerInputManager>();
        }
    }

    public static PlayerInputManager Instance
    {
        get
        {
            return m_instance;
        }
        private set
        {
            m_instance = value;
        }
    }

    private ReadOnlyCollection<PlayerActionsLocal> m_playerInputs;
    private ReadOnlyCollection<PlayerActionSet> m_actionSets;
    private ReadOnlyCollection<PlayerActionsLocal> m_activePlayers;

    private List<PlayerActionsLocal> m_playerList = new List<PlayerActionsLocal>();
    private List<PlayerActionSet> m_actionSetList = new List<PlayerActionSet>();
    private List<PlayerActionsLocal> m_inactiveList = new List<PlayerActionsLocal>();
    private List<PlayerActionsLocal> m_activePlayersList = new List<PlayerActionsLocal>();

    private void Awake()
    {
        // Any later copy of the component returns here with empty lists, and the first copy stays
        // the instance.
        if( !m_instance )
        {
            m_instance = this;
        }
        else
        {
            return;
        }

        PlayerActionsGlobal.Init();
        m_actionSetList.Add(PlayerActionsGlobal.Instance);

        for (uint i=0; i < cMaxPlayers; i++)
        {
            m_playerList.Add(new PlayerActionsLocal(i));
        }

        // Local handlers must be last in action set list so that consumers get them first
        foreach (var playerInput in m_playerList)
        {
            m_inactiveList.Add( playerInput );
            m_actionSetList.Add( playerInput );
            m_actionSetList.Add( playerInput.GUIActions );
        }

        // The read-only collections wrap the live lists, so ActivePlayers reflects later moves
        // between pools.
        PlayerList = new ReadOnlyCollection<PlayerActionsLocal>(m_playerList);
        ActivePlayers = new ReadOnlyCollection<PlayerActionsLocal>(m_activePlayersList);
        ActionSets = new ReadOnlyCollection<PlayerActionSet>(m_actionSetList);
    }

    public ReadOnlyCollection<PlayerActionsLocal> PlayerList
    {
        get
        {
            return m_playerInputs;
        }
        private set
        {
            m_playerInputs = value;
        }
    }

    public ReadOnlyCollection<PlayerActionSet> ActionSets
    {
        get
        {
            return m_actionSets;
        }
        private set
        {
            m_actionSets = value;
        }
    }

    /// <summary>
    /// Returns null once every slot is active. Otherwise it hands out the head of the inactive
    /// list, which ReleasePlayer keeps as the lowest PlayerId.
    /// </summary>
    public PlayerActionsLocal GetInactivePlayer()
    {
        if( m_inactiveList.Count == 0 )
        {
            return null;
        }

        // Grab first player off the inactive stack and transition them to the active pool. This will result in a preserved ordering.
        PlayerActionsLocal player = m_inactiveList[0];
        m_inactiveList.RemoveAt(0);
        m_activePlayersList.Add(player);

        return player;
    }

    /// <summary>
    /// A player that is already inactive is ignored, so releasing the same player twice is
    /// harmless. The player's input device is cleared on release.
    /// </summary>
    public void ReleasePlayer(PlayerActionsLocal playerInput)
    {
        if ( m_inactiveList.Contains(playerInput) )
        {
            return;
        }

        // Transition a player from the active pool to the back of the inactive pool, preserving the correct ordering in the inactive list
        m_activePlayersList.Remove(playerInput);

        playerInput.SetInputDevice(null);

        // Put a player back at the right place in the inactive list
        for( int i=0; i < m_inactiveList.Count; i++ )
        {
            // Inserts the player before the first larger id: releasing id 2 into [1, 3] gives [1,
            // 2, 3]. If no id is larger, the player goes to the end.
            if (m_inactiveList[i].PlayerId > playerInput.PlayerId)
            {
                m_inactiveList.Insert(i, playerInput);
                return;
            }
        }
        m_inactiveList.Add(playerInput);

        return;
    }

    public ReadOnlyCollection<PlayerActionsLocal> ActivePlayers
    {
        get
        {
            return m_activePlayers;
        }
        private set
        {
            m_activePlayers = value;
        }
    }

    /// <summary>
    /// True when every slot in the pool is active.
    /// </summary>
    public bool IsMaxPlayersReached
    {
        get
        {
            return ActivePlayers.Count == m_playerList.Count;
        }
    }

    /// <summary>
    /// The player bound to InControl's currently active device, or null if none is bound to it.
    /// </summary>
    public PlayerActionsLocal ActivePlayer
    {
        get
        {
            return GetPlayerFromInput(InputManager.ActiveDevice);
        }
    }

    /// <summary>
    /// Returns null for an id past the end of the pool.
    /// </summary>
    public PlayerActionsLocal GetPlayer(uint playerID)
    {
        if (playerID >= m_playerList.Count)
        {
            return null;
        }
        return m_playerList[(int)playerID];
    }

    public PlayerActionsLocal GetPlayerFromInput(InputDevice inputDevice)
    {
        foreach (var playerInput in m_playerList)
        {
            if (playerInput.Device == inputDevice)
            {
                return playerInput;
            }
        }
        return null;
    }

    /// <summary>
    /// Only players whose device is a UnityInputDevice can match.
    /// </summary>
    public PlayerActionsLocal GetPlayerFromJoystickId(int joystickId)
    {
        foreach (var playerInput in m_playerList)
        {
            if (playerInput.Device is UnityInputDevice && (playerInput.Device as UnityInputDevice).JoystickId == joystickId)
            {
                return playerInput;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first joystick with this id, or null if none matches.
    /// </summary>
    public static UnityInputDevice FindJoystickById(uint joystickId)
    {
        var joysticks = Joysticks;
        foreach (var joystickDevice in joysticks)
        {
            if (joystickDevice.JoystickId == joystickId)
            {
                return joystickDevice;
            }
        }
        return null; // not found
    }
}
