/*
 * Runs the server side of the Steam peer-to-peer transport. Each incoming session request is
 * accepted and recorded per SteamID. Without a password the player is admitted at once; otherwise
 * they wait as PENDING until an AUTHENTICATION packet carries a matching password. Each frame,
 * OnUpdate checks about a tenth of the live sessions for drops and drains all incoming packets by
 * their trailing channel byte. OnLateUpdate sends a timestamped PING to each accepted client that
 * was sent data, and the echo of that PING feeds a ring of ping samples. Connections and drops are
 * reported to the connection manager.
 */
using Steamworks;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class NetworkServerSteam : INetworkServer
{
    // connection state per remote player (accepted only if the password matches or none is set)
    enum ESteamServerInfoConnection { DISCONNECTED, PENDING, ACCEPTED };
    /// <summary>
    /// Per-SteamID state kept in serverInfoAll. An entry stays after a drop with status
    /// DISCONNECTED, and it is replaced on that player's next session request.
    /// </summary>
    class ServerInfo
    {
        public ESteamServerInfoConnection status = ESteamServerInfoConnection.DISCONNECTED; // do not receive as server until connection status change, set when approving against server settings
        public uint remoteIP = 0; // IP4 stored as 0x[...4][...3][...2][...1]

        /// <summary>
        /// Ring buffer of the most recent round-trip times in milliseconds. PingStackWriter starts
        /// at -1, so the first sample lands in slot 0, and PingSamples counts filled slots up to
        /// PING_STACK_COUNT.
        /// </summary>
        public int[] PingStack = new int[PING_STACK_COUNT];
        public int PingStackWriter = -1;
        public int PingSamples = 0;
        /// <summary>
        /// Set when SendData sends to this client, and cleared when OnLateUpdate sends it a PING.
        /// </summary>
        public bool requestKeepAlive = false;
    }

    // Constructor

    public NetworkServerSteam()
    {
        Steam.Instance.UpdateEv += OnUpdate;
        Steam.Instance.LateUpdateEv += OnLateUpdate;
    }

    // Member

    const int PING_STACK_COUNT = 50;
    Callback<P2PSessionRequest_t> mCallbackP2PSessionRequest;

    // heartbeat
    MicroStopwatch HighAccuracyMilliseconds = new MicroStopwatch();             // high precision millisecond timer

    // player connections disposing
    Dictionary<CSteamID, ServerInfo> serverInfoAll = new Dictionary<CSteamID, ServerInfo>();
    /// <summary>
    /// Work list for the staged session check in receiveP2PPacket. It holds the same ServerInfo
    /// objects as serverInfoAll and is refilled only when empty.
    /// </summary>
    Dictionary<CSteamID, ServerInfo> scheduledForDispose = new Dictionary<CSteamID, ServerInfo>();
    /// <summary>
    /// Number of entries checked per frame, set at each refill to a tenth of the list, rounded up.
    /// </summary>
    int perFrameLimit = 0;

    // receiving
    byte[] readDataBuffer = new byte[1048576];

    // string only for authentication
    string password = null;


    /// <summary>
    /// Shared 5-byte PING packet. Bytes 0 to 3 are rewritten in each late update with the server's
    /// millisecond clock; byte 4 is the PING channel.
    /// </summary>
    static readonly byte[] keepAlivePacket = new byte[] { 0, 0, 0, 0, (byte)NetworkCommonSteam.ESteamNetChannels.PING };

    // INetworkServer implememntation

    public void InitCallbacks(bool _dedicated)
    {
        // CreateGameServer registers on the game server's callback set, matching the
        // SteamGameServerNetworking calls used throughout.
        mCallbackP2PSessionRequest = Callback<P2PSessionRequest_t>.CreateGameServer(OnP2PSessionRequest);
    }

    public UnityEngine.NetworkConnectionError StartServer(string _password)
    {
        Log.Out("starting local server");
        // A null or empty password both disable authentication, so after this call password is
        // either null or non-empty.
        password = _password == null || _password.Length <= 0 ? null : _password;
        return UnityEngine.NetworkConnectionError.NoError;
    }

    public void StopServer()
    {
        // Closes only sessions that are not already DISCONNECTED, then forgets every player
        // without raising disconnect events.
        if (Steam.Network.IsServer)
        {
            foreach (var si in serverInfoAll)
            {
                if (si.Value.status != ESteamServerInfoConnection.DISCONNECTED)
                {
                    SteamGameServerNetworking.CloseP2PSessionWithUser(si.Key);
                    si.Value.status = ESteamServerInfoConnection.DISCONNECTED;
                }
            }
            serverInfoAll.Clear();
            Log.Out("closed all connections");
        }
    }

    /// <summary>
    /// Unknown ids are ignored; a known one is closed by dropLater after 0.2 seconds.
    /// </summary>
    public void DropClient(ClientInfo _clientInfo)
    {
        CSteamID id = _clientInfo.steamId;
        if (serverInfoAll.ContainsKey(id))
        {   // delayed shutdown to allow kick message
            Coroutine c = Steam.Instance.StartCoroutine(dropLater(id, .2f));
        }
    }

    public NetworkError SendData(ClientInfo _clientInfo, int _channel, byte[] _data)
    {
        using (ProfilerUsingFactory.Profile("SteamSocket.Send"))
        {
            if (Steam.Network.IsServer)
            {
                // playerId holds the SteamID as decimal text, as set in OnPlayerConnected, so
                // parsing it recovers the map key.
                CSteamID id = new CSteamID(ulong.Parse(_clientInfo.playerId));

                if (serverInfoAll.ContainsKey(id))
                {
                    // Data for unknown, pending or dropped clients is discarded, and the method
                    // still returns Ok. As on the client, the caller's last byte is overwritten
                    // with the channel.
                    if (serverInfoAll[id].status == ESteamServerInfoConnection.ACCEPTED)
                    {
                        _data[_data.Length - 1] = (byte)_channel; // set channel
                        bool sendOk = SteamGameServerNetworking.SendP2PPacket(id, _data, (uint)_data.Length, EP2PSend.k_EP2PSendReliableWithBuffering, 0);
                        if (!sendOk)
                        {
                            Log.Error("send dataqueue player failed " + _clientInfo.playerId);
                            return NetworkError.NoResources;
                        }
                        serverInfoAll[id].requestKeepAlive = true;
                    }
                }
            }
            else
                Log.Warning("trying to send from server with not listening steam");
        }
        return NetworkError.Ok;
    }

    // helper for dropping client

    protected IEnumerator dropLater(CSteamID _id, float _delay)
    {
        yield return new WaitForSeconds(_delay);
        // The server may have stopped during the delay, so this is checked again.
        if (Steam.Network.IsServer && Steam.Masterserver.Server.GameServerInitialized)
        {
            using (ProfilerUsingFactory.Profile("P2P"))
            {
                if (serverInfoAll.ContainsKey(_id))
                {
                    Log.Out("terminating P2P to " + _id.ToString());
                    serverInfoAll[_id].status = ESteamServerInfoConnection.DISCONNECTED;
                    using (ProfilerUsingFactory.Profile("disconnect client"))
                        OnPlayerDisconnected(_id);
                }
                // The session is closed even if the id has left the map meanwhile; a map entry
                // itself stays, with DISCONNECTED status.
                bool success = SteamGameServerNetworking.CloseP2PSessionWithUser(_id);
            }
        }
    }


    /// <summary>
    /// Accumulates differences over every character of the stored password instead of returning at
    /// the first mismatch. XORing the two lengths makes any length difference fail the check, and i
    /// % _password.Length keeps the index in range when the given text is shorter. Example: stored
    /// "abc" and given "ab" give 3 ^ 2 = 1, so the result is false. A null on either side is
    /// rejected.
    /// </summary>
    bool passwordMatches(string _password)
    {
        if (_password == null || password == null) return false;
        int diff = password.Length ^ _password.Length;
        for (int i = 0; i < password.Length; i++)
        {
            char given = _password.Length > 0 ? _password[i % _password.Length] : '\0';
            diff |= password[i] ^ given;
        }
        return diff == 0;
    }

    bool CheckConnection(CSteamID fromPlayer, string _password)
    {
        // Without a server password, every requester is accepted.
        if (password != null)
        {
            if (!passwordMatches(_password))
            {
                // A wrong or missing password leaves the player PENDING, so their data packets are
                // refused until a later AUTHENTICATION packet matches.
                serverInfoAll[fromPlayer].status = ESteamServerInfoConnection.PENDING;
                return false;
            }
        }
        serverInfoAll[fromPlayer].status = ESteamServerInfoConnection.ACCEPTED;
        // Only an accepted player is registered with the connection manager.
        OnPlayerConnected(fromPlayer);
        return true;
    }

    private void OnP2PSessionRequest(P2PSessionRequest_t param)
    {
        using (ProfilerUsingFactory.Profile("P2P check connection request"))
        {
            if (Steam.Network.IsServer)
            {
                Log.Out("P2P from " + param.m_steamIDRemote.m_SteamID.ToString());
                // Every request is accepted at the Steam level while serving; admission is decided
                // separately by status.
                SteamGameServerNetworking.AcceptP2PSessionWithUser(param.m_steamIDRemote);
                // A new request from an already accepted player first reports the old connection
                // as gone, so the reconnect is announced as a fresh player.
                if (serverInfoAll.ContainsKey(param.m_steamIDRemote) && serverInfoAll[param.m_steamIDRemote].status == ESteamServerInfoConnection.ACCEPTED)
                {
                    serverInfoAll[param.m_steamIDRemote].status = ESteamServerInfoConnection.DISCONNECTED;
                    OnPlayerDisconnected(param.m_steamIDRemote);
                }
                // A fresh ServerInfo resets the ping history and the remote IP for the new
                // session.
                serverInfoAll[param.m_steamIDRemote] = new ServerInfo();
                // Passing null puts the player in PENDING on a password-protected server; the
                // decision then waits for the AUTHENTICATION packet.
                bool accepted = CheckConnection(param.m_steamIDRemote, null);
            }
        }
    }

    // internal communication

    protected void OnUpdate()
    {
        if (Steam.Network.IsServer && Steam.Masterserver.Server.GameServerInitialized)
        {   // listen only while server
            using (ProfilerUsingFactory.Profile("SteamSocket.Update"))
            {
                receiveP2PPacket();
                receiveP2PData();
            }
        }
    }

    /// <summary>
    /// Checks session states rather than reading packets. Non-disconnected entries are snapshotted
    /// into scheduledForDispose, and each frame checks up to perFrameLimit of them. A lost session
    /// is closed and reported as a disconnect.
    /// </summary>
    void receiveP2PPacket()
    {
        P2PSessionState_t p2pSessionState;

        using (ProfilerUsingFactory.Profile("P2P check anything"))
        {
            // enqueue all serverInfos to dispose in stack - this is allowing throttling this procedure
            using (ProfilerUsingFactory.Profile("disposing queue refresh"))
            {
                // A new round starts only after the last one has finished.
                if (!scheduledForDispose.Any())
                {
                    foreach (var si in serverInfoAll)
                    {
                        if (si.Value.status != ESteamServerInfoConnection.DISCONNECTED)
                        {
                            scheduledForDispose.Add(si.Key, si.Value);
                        }
                    }
                    // Ceiling division: 23 live entries give (23 + 9) / 10 = 3 per frame, so the
                    // round takes 8 frames. With no entries the limit is 0, and the list is
                    // refilled on the next frame.
                    perFrameLimit = (scheduledForDispose.Count + 9) / 10; // 10th frame dispose updating
                }
            }

            // sets total count per round to 1/10th, if target is reached start over
            using (ProfilerUsingFactory.Profile("disposing"))
            {
                for (int i = 0; i < perFrameLimit && scheduledForDispose.Any(); i++)
                {
                    // A new enumerator on each pass takes whichever entry the dictionary yields
                    // first; removing that entry at the end lets the next pass reach another one.
                    var si = scheduledForDispose.GetEnumerator();
                    si.MoveNext(); // always use first in queue (then remove)
                    // Entries dropped since the snapshot are removed without a state query.
                    if (si.Current.Value.status != ESteamServerInfoConnection.DISCONNECTED)
                    {
                        bool isP2PSessionState = SteamGameServerNetworking.GetP2PSessionState(si.Current.Key, out p2pSessionState);
                        if (isP2PSessionState)
                        {
                            // A session that is neither active nor connecting has been lost, so it
                            // is closed and the player is reported gone.
                            if (p2pSessionState.m_bConnectionActive == 0 && p2pSessionState.m_bConnecting == 0)
                            {
                                Log.Out("terminating P2P to " + si.Current.Key.ToString());
                                bool success = SteamGameServerNetworking.CloseP2PSessionWithUser(si.Current.Key);
                                si.Current.Value.status = ESteamServerInfoConnection.DISCONNECTED;
                                using (ProfilerUsingFactory.Profile("P2P callback"))
                                    OnPlayerDisconnected(si.Current.Key);
                            }
                            else if (si.Current.Value.remoteIP == 0)
                            {
                                // The remote IP is recorded the first time a live session is seen
                                // and is not refreshed afterwards.
                                si.Current.Value.remoteIP = p2pSessionState.m_nRemoteIP;
                            }
                        }
                        else
                        {
                            // A failed state query is handled as a drop as well.
                            Log.Out("terminating P2P to " + si.Current.Key.ToString());
                            bool success = SteamGameServerNetworking.CloseP2PSessionWithUser(si.Current.Key);
                            si.Current.Value.status = ESteamServerInfoConnection.DISCONNECTED;
                            using (ProfilerUsingFactory.Profile("P2P callback"))
                                OnPlayerDisconnected(si.Current.Key);
                        }
                    }
                    bool removed = scheduledForDispose.Remove(si.Current.Key);
                }
            }
        }
    }

    /// <summary>
    /// Drains every queued packet. Each packet is checked against the sender's status, stripped of
    /// its trailing channel byte, and routed by channel.
    /// </summary>
    void receiveP2PData()
    {
        using (ProfilerUsingFactory.Profile("P2P read"))
        {
            uint dataSize;
            CSteamID remoteServer;

            // One clock reading is shared by all PING echoes read in this frame, so a measured
            // ping includes the time the echo waited in the queue.
            int currentTicksSince = (int)HighAccuracyMilliseconds.ElapsedMilliseconds;
            bool hasMsg;

            using (ProfilerUsingFactory.Profile("P2P read packet"))
                hasMsg = SteamGameServerNetworking.ReadP2PPacket(readDataBuffer, (uint)readDataBuffer.Length, out dataSize, out remoteServer, 0);

            while (hasMsg)
            {
                // Packets from unknown or dropped senders are logged and discarded.
                if (!serverInfoAll.ContainsKey(remoteServer) || serverInfoAll[remoteServer].status == ESteamServerInfoConnection.DISCONNECTED)
                {
                    Log.Out("receiving from unknown source " + remoteServer.ToString());
                }
                else
                {
                    // Zero-length packets, such as the client's keep-alives, carry no channel byte
                    // and are ignored.
                    if (dataSize == 0)
                    {
                    }
                    else
                    {
                        dataSize--; // remove channel select byte
                        NetworkCommonSteam.ESteamNetChannels channel = (NetworkCommonSteam.ESteamNetChannels)readDataBuffer[(int)dataSize];

                        switch (channel)
                        {
                            case NetworkCommonSteam.ESteamNetChannels.AUTHENTICATION:
                                {   // dataSize without the channel byte is the length of the password bytes
                                    // Example: the client packet "abc" plus 50 is 4 bytes; after
                                    // the decrement dataSize is 3, and the password read is "abc".
                                    string password = System.Text.Encoding.UTF8.GetString(readDataBuffer, 0, (int)dataSize);

                                    if (this.password != null)
                                    {
                                        // Only PENDING players are checked; a repeat
                                        // AUTHENTICATION from an already ACCEPTED player gets no
                                        // reply.
                                        if (serverInfoAll[remoteServer].status == ESteamServerInfoConnection.PENDING)
                                        {
                                            Log.Out(string.Format("CHECKING connection from {0} {1}", remoteServer.ToString(), passwordMatches(password) ? "ACCEPT" : "REJECT" ));
                                            bool accepted = CheckConnection(remoteServer, password);  // returns false if password is incorrect
                                            bool success;
                                            // The reply payload is 1 for accepted and 0 for
                                            // rejected, with the channel byte last, as in every
                                            // packet.
                                            if (accepted)
                                                success = SteamGameServerNetworking.SendP2PPacket(remoteServer, new byte[] { 1, (byte)NetworkCommonSteam.ESteamNetChannels.AUTHENTICATION }, 2, EP2PSend.k_EP2PSendReliable, 0);
                                            else
                                                success = SteamGameServerNetworking.SendP2PPacket(remoteServer, new byte[] { 0, (byte)NetworkCommonSteam.ESteamNetChannels.AUTHENTICATION }, 2, EP2PSend.k_EP2PSendReliable, 0);

                                            if (!success) Log.Error("send dataqueue player failed " + remoteServer.ToString());
                                        }
                                        else
                                        {   // player already allowed, standard authentication in bundle packets
                                        }
                                    }
                                    // Without a server password, every AUTHENTICATION packet is
                                    // acknowledged with 1, whatever its content.
                                    if (this.password == null)
                                    {
                                        bool success = SteamGameServerNetworking.SendP2PPacket(remoteServer, new byte[] { 1, (byte)NetworkCommonSteam.ESteamNetChannels.AUTHENTICATION }, 2, EP2PSend.k_EP2PSendReliable, 0);
                                        if (!success) Log.Error("send dataqueue player failed " + remoteServer.ToString());
                                    }
                                    
                                    break;
                                }
                            case NetworkCommonSteam.ESteamNetChannels.PING:
                                {
                                    // The echo's first four bytes are the timestamp that
                                    // OnLateUpdate wrote into keepAlivePacket.
                                    keepAliveSync(remoteServer, readDataBuffer, currentTicksSince);
                                    break;
                                }
                            case NetworkCommonSteam.ESteamNetChannels.NETPACKAGE_CHANNEL0:
                            case NetworkCommonSteam.ESteamNetChannels.NETPACKAGE_CHANNEL1:
                                {
                                    // Data from PENDING players is logged and dropped.
                                    if (serverInfoAll[remoteServer].status == ESteamServerInfoConnection.ACCEPTED)
                                    {
                                        if (dataSize > 0)
                                        {
                                            using (ProfilerUsingFactory.Profile("ConnectionManager callback"))
                                            {
                                                ClientInfo _cInfo = SingletonMonoBehaviour<ConnectionManager>.Instance.GetClientInfoForSteamId(remoteServer);
                                                SingletonMonoBehaviour<ConnectionManager>.Instance.Net_DataReceivedServer(_cInfo, (byte)channel, readDataBuffer, (int)dataSize);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Log.Out("receiving data from connection that is not accepted yet " + remoteServer.ToString());
                                    }
                                    break;
                                }
                            default:
                                {
                                    // Unknown channel values are logged with only the sender.
                                    Log.Out("CHANNEL " + remoteServer.ToString());
                                    break;
                                }
                        }
                    }
                }
                // read on until the queue is empty
                using (ProfilerUsingFactory.Profile("P2P read packet"))
                    hasMsg = SteamGameServerNetworking.ReadP2PPacket(readDataBuffer, (uint)readDataBuffer.Length, out dataSize, out remoteServer, 0);
            }
        }
    }

    /// <summary>
    /// The echoed value is this server's own earlier clock reading, so the difference is a round
    /// trip. Example: a packet stamped at 1000 ms whose echo is read at 1085 stores 85. After slot
    /// 49 the writer wraps to 0, overwriting the oldest sample.
    /// </summary>
    void keepAliveSync(CSteamID _id, byte[] _data, int _localTime)
    {
        // read send time (first 4 bytes) and save it to pingstack
        int remoteTime = System.BitConverter.ToInt32(_data, 0);
        int currentPing = _localTime - remoteTime;

        ServerInfo target = serverInfoAll[_id];
        target.PingStackWriter++;
        if (target.PingStackWriter >= PING_STACK_COUNT) target.PingStackWriter = 0; // infinite round robin
        target.PingStack[target.PingStackWriter] = currentPing;
        if (target.PingSamples < PING_STACK_COUNT) target.PingSamples++;
    }

    protected void OnLateUpdate()
    {
        // Uses the same clock as receiveP2PData, so the echoed values can be subtracted from it
        // directly.
        int now = (int)HighAccuracyMilliseconds.ElapsedMilliseconds;

        // BitConverter writes here and keepAliveSync reads with the same byte order, so the round
        // trip recovers the value.
        byte[] data = System.BitConverter.GetBytes(now);
        keepAlivePacket[0] = data[0];
        keepAlivePacket[1] = data[1];
        keepAlivePacket[2] = data[2];
        keepAlivePacket[3] = data[3];

        
        // Only accepted clients that were sent data since the last late update get a PING, and
        // each gets at most one per frame.
        foreach (CSteamID s in serverInfoAll.Keys)
        {
            if (serverInfoAll[s].status == ESteamServerInfoConnection.ACCEPTED)
            {
                if (serverInfoAll[s].requestKeepAlive)
                {
                    serverInfoAll[s].requestKeepAlive = false;
                    replyPing(s);
                }
            }
        }
    }

    void replyPing(CSteamID _id)
    {
        using (ProfilerUsingFactory.Profile("SteamSocket.late"))
        {
            if (Steam.Network.IsServer)
            {
                // Sends exactly the 5 bytes of the shared packet, stamped earlier in the same
                // OnLateUpdate.
                bool success = SteamGameServerNetworking.SendP2PPacket(_id, keepAlivePacket, 5, EP2PSend.k_EP2PSendReliable);
                if (!success) Log.Error("send dataqueue player failed " + _id.ToString());
            }
        }
    }

    // ip, player ping

    public string GetIP(ClientInfo _cInfo)
    {
        // An unknown client gives an empty string. A known one gives the IP recorded by the
        // session check, which stays 0 until a check has seen a live session.
        if (serverInfoAll.ContainsKey(_cInfo.steamId))
        {
            return Steam.ToAddr(serverInfoAll[_cInfo.steamId].remoteIP);
        }
        return string.Empty;
    }

    public int GetPing(ClientInfo _cInfo)
    {
        if (serverInfoAll.ContainsKey(_cInfo.steamId))
        {
            ServerInfo target = serverInfoAll[_cInfo.steamId];
            // Sums every slot, including those still zero, and divides by the sample count.
            // Example: samples 30, 40 and 50 give 120 / 3 = 40. With no samples the result is 0 /
            // 1 = 0, and an unknown client gives -1.
            int ping = 0;
            for (int i = 0; i < PING_STACK_COUNT; i++)
            {
                ping += target.PingStack[i];
            }
            return ping / System.Math.Max(1, target.PingSamples);
        }
        return -1;
    }

    // SocketEventsReader callbacks

    protected void OnPlayerConnected(CSteamID _id)
    {
        // create clientinfo
        ClientInfo clientInfo = new ClientInfo();
        // playerId is the decimal SteamID that SendData parses back into the map key.
        clientInfo.playerId = _id.m_SteamID.ToString();
        clientInfo.steamId = _id;
        clientInfo.network = this;

        // create netconnections
        clientInfo.netConnection = new INetConnection[2];
        // Two connections, one for each data channel index.
        for (int i = 0; i < 2; i++)
        {
            clientInfo.netConnection[i] = new NetConnectionSteam(i, clientInfo, null);
        }

        // register new client
        SingletonMonoBehaviour<ConnectionManager>.Instance.AddClient(clientInfo);
        // The client is added to the manager before it is announced.
        SingletonMonoBehaviour<ConnectionManager>.Instance.Net_PlayerConnected(clientInfo);
    }

    protected void OnPlayerDisconnected(CSteamID _id)
    {
        // Looks up the manager's ClientInfo by SteamID to report the drop.
        ClientInfo cInfo = SingletonMonoBehaviour<ConnectionManager>.Instance.GetClientInfoForSteamId(_id);
        SingletonMonoBehaviour<ConnectionManager>.Instance.Net_PlayerDisconnected(cInfo);
    }
}
