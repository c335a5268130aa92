/*
 * Runs the client side of a Steam peer-to-peer game connection. Connect either reaches the server
 * directly by its SteamID, or first asks the server over TCP for its rules to learn that SteamID.
 * It then sends an authentication packet that may carry the password. Per-frame update events poll
 * the session state and drain incoming packets, whose last byte picks the channel. Late update
 * sends an empty reliable packet after any frame in which SendData succeeded. The isConnecting
 * flag and serverId are shared by all these paths: Disconnect resets both, and OnUpdate polls only
 * while serverId is set.
 */
using Steamworks;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class NetworkClientSteam : INetworkClient
{
    // Constructor

    public NetworkClientSteam()
    {
        // Polling and keep-alive run from the Steam object's per-frame events rather than from a
        // loop of their own.
        Steam.Instance.UpdateEv += OnUpdate;
        Steam.Instance.LateUpdateEv += OnLateUpdate;
    }

    // Member

    Callback<P2PSessionConnectFail_t> mCallbackP2PSessionConnectFail;
    /// <summary>
    /// True from the start of a connection attempt until the first sign of an established session,
    /// or until Disconnect. It lets polling and keep-alive run before the network counts as a
    /// client, and it gates the connect-fail callback.
    /// </summary>
    bool isConnecting = false;
    static readonly byte[] emptyByteArray = new byte[0];
    /// <summary>
    /// Set by each successful SendData and cleared when SendLateKeepAlive sends its empty packet,
    /// so at most one keep-alive goes out per frame.
    /// </summary>
    bool requestKeepAlive = false;

    /// <summary>
    /// Nil means there is no session: Disconnect only closes a session when this is set, and
    /// OnUpdate polls nothing while it is Nil.
    /// </summary>
    CSteamID serverId = CSteamID.Nil;
    /// <summary>
    /// A single 1 MiB receive buffer reused for every packet; ReadP2PPacket is always given its
    /// full length.
    /// </summary>
    byte[] readDataBuffer = new byte[1048576];

    // INetworkClient implementation

    public void InitCallbacks(bool _dedicated)
    {
        // The connect-fail callback is only registered on non-dedicated instances.
        if (!_dedicated)
        {
            mCallbackP2PSessionConnectFail = Callback<P2PSessionConnectFail_t>.Create(OnP2PSessionConnectFail);
        }
    }

    public void Connect(GameServerInfo _gsi)
    {
        Log.Out("connecting to " + _gsi.GetValue(GameInfoString.IP) + ":" + _gsi.GetValue(GameInfoInt.Port));
        
        // Without a SteamID in the server info the P2P target is unknown, so it is fetched over
        // TCP first and connectP2P runs later from OnRulesRequestTCPDone.
        if (string.IsNullOrEmpty(_gsi.GetValue(GameInfoString.SteamID)))
        {
            Log.Out("missing SteamID in masterserer config, requesting direct info from server:" + _gsi.GetValue(GameInfoString.IP) + ":" + _gsi.GetValue(GameInfoInt.Port));
            Steam.Masterserver.Client.RequestRulesTCP(_gsi, OnRulesRequestTCPDone);
            // Marks the attempt as live, so a Disconnect during the TCP request makes a later
            // successful reply be treated as failure.
            isConnecting = true;
        }
        else
        {
            connectP2P(_gsi);
        }
    }

    void OnRulesRequestTCPDone(bool _success, string _msg, GameServerInfo _gsi)
    {
        // A successful reply is only used if no Disconnect happened meanwhile; otherwise the
        // attempt is torn down and the failure is reported with the request's message.
        if (_success && isConnecting)
        {
            // The info returned by the server replaces the stored last server info, so later code
            // sees the SteamID it supplied.
            ConnectionManager.Instance.LastGameServerInfo = _gsi;
            connectP2P(_gsi);
        }
        else
        {
            Disconnect();
            Steam.Instance.StartCoroutine(connectionFailedLater(_msg));
        }
    }

    void connectP2P(GameServerInfo _gsi)
    {
        // If the SteamID is still missing after the TCP request, the attempt fails through the
        // delayed event instead of parsing an empty id.
        if (string.IsNullOrEmpty(_gsi.GetValue(GameInfoString.SteamID)))
        {
            Disconnect();   // terminate running connection attempts
            Coroutine c = Steam.Instance.StartCoroutine(connectionFailedLater("missing steamid in game server info"));
            return;
        }

        // Packets carry their payload first and the channel byte last. With no password, the
        // packet is only the AUTHENTICATION byte, so the server reads an empty password.
        byte[] data = new byte[] { (byte)NetworkCommonSteam.ESteamNetChannels.AUTHENTICATION };

        // get password
        string password = _gsi.GetPassword();
        if (!string.IsNullOrEmpty(password))
        {
            // Example: password "abc" gives 3 UTF-8 bytes plus one, so data is 4 bytes, with byte
            // 3 set to AUTHENTICATION (50).
            data = new byte[System.Text.Encoding.UTF8.GetByteCount(password) + 1];   // if password is set, send it in as first data set
            int numSet = System.Text.Encoding.UTF8.GetBytes(password, 0, password.Length, data, 0);
            data[data.Length - 1] = (byte)NetworkCommonSteam.ESteamNetChannels.AUTHENTICATION; // set the byte in the last byte for channelselect
        }

        // ulong.Parse throws if the SteamID text is not a number.
        serverId = new CSteamID(ulong.Parse(_gsi.GetValue(GameInfoString.SteamID)));
        Log.Out("sending initial packet, server:" + serverId.ToString());
        // This first reliable packet triggers the server's session request. A true result only
        // means Steam queued the packet; the connection is confirmed later by receiveP2PPacket or
        // by an AUTHENTICATION reply.
        bool send = SteamNetworking.SendP2PPacket(serverId, data, (uint)data.Length, EP2PSend.k_EP2PSendReliable, 0);
        if (send)
            isConnecting = true;
        else
        {
            Disconnect();   // terminate any running connection attempts
            Coroutine c = Steam.Instance.StartCoroutine(connectionFailedLater("early connection error (1)"));
        }
    }

    public void Disconnect()
    {
        // Clearing the flag stops OnP2PSessionConnectFail and OnRulesRequestTCPDone from treating
        // later events as part of this attempt.
        isConnecting = false;
        if (serverId != CSteamID.Nil)
        {
            SteamNetworking.CloseP2PSessionWithUser(serverId);
            serverId = CSteamID.Nil;
        }
    }

    /// <summary>
    /// The caller's array must reserve its last byte, because it is overwritten with the channel
    /// number and the payload is all bytes before it. The method sends only while Steam reports a
    /// client; otherwise it logs a warning and still returns Ok.
    /// </summary>
    public NetworkError SendData(int _channel, byte[] _data)
    {
        using (ProfilerUsingFactory.Profile("SteamSocket.Send"))
        {
            if (Steam.Network.IsClient)
            {
                _data[_data.Length - 1] = (byte)_channel; // set channel
                bool send = SteamNetworking.SendP2PPacket(serverId, _data, (uint)_data.Length, EP2PSend.k_EP2PSendReliableWithBuffering, 0);
                if (!send)
                {
                    Log.Error("send game player failed");
                    return NetworkError.NoResources;
                }
                // Asks SendLateKeepAlive to follow this frame's data with an empty reliable
                // packet.
                requestKeepAlive = true;
            }
            else
                Log.Warning("send data while disconnected");
        }
        return NetworkError.Ok;
    }

    protected void OnUpdate()
    {
        if (Steam.ApiStatus == Steam.EInitResult.Ok && serverId != CSteamID.Nil)
        {
            // isConnecting lets packets be read before the network counts as a client, which is
            // how the connection is first detected.
            if (Steam.Network.IsClient || isConnecting)
            {
                using (ProfilerUsingFactory.Profile("SteamSocket.Update"))
                {
                    receiveP2PPacket();
                    receiveP2PData();
                }
            }
        }
    }

    /// <summary>
    /// Reads the session state once per frame. An active session during an attempt completes the
    /// connection. A session that is neither active nor connecting, or a failed state query, counts
    /// as a drop, but only once the network reports a client; during an attempt it is ignored here.
    /// </summary>
    void receiveP2PPacket()
    {
        P2PSessionState_t p2pSessionState;
        using (ProfilerUsingFactory.Profile("P2P check anything"))
        {
            bool success;
            using (ProfilerUsingFactory.Profile("P2P get state"))
                success = SteamNetworking.GetP2PSessionState(serverId, out p2pSessionState);
            if (success)
            {
                if (p2pSessionState.m_bConnectionActive != 0 && isConnecting)
                {
                    isConnecting = false;
                    Log.Out("CLIENT connected");
                    using (ProfilerUsingFactory.Profile("P2P callback"))
                        OnConnectedToServer();
                }
                else if (p2pSessionState.m_bConnecting == 0 && p2pSessionState.m_bConnectionActive == 0)
                {
                    if (Steam.Network.IsClient)
                    {
                        Log.Out("client received drop");
                        using (ProfilerUsingFactory.Profile("P2P callback"))
                            OnDisconnectedFromServer();
                    }
                }
            }
            else
            {
                if (Steam.Network.IsClient)
                {
                    Log.Out("client received drop");
                    using (ProfilerUsingFactory.Profile("P2P callback"))
                        OnDisconnectedFromServer();
                }
            }
        }
    }

    /// <summary>
    /// Drains every queued packet each frame. After the trailing channel byte is removed, dataSize
    /// is the payload length. A zero-length packet is skipped without reading a channel, and
    /// channels not listed in the switch are dropped without notice.
    /// </summary>
    void receiveP2PData()
    {
        uint dataSize;
        CSteamID remoteServer;

        using (ProfilerUsingFactory.Profile("P2P read"))
        {
            bool hasMsg = false;
            using (ProfilerUsingFactory.Profile("P2P read packet"))
                hasMsg = SteamNetworking.ReadP2PPacket(readDataBuffer, (uint)readDataBuffer.Length, out dataSize, out remoteServer, 0);
            while (hasMsg)
            {
                if (dataSize > 0)
                {
                    dataSize--;
                    NetworkCommonSteam.ESteamNetChannels channel = (NetworkCommonSteam.ESteamNetChannels)readDataBuffer[(int)dataSize];
                    switch (channel)
                    {
                        case NetworkCommonSteam.ESteamNetChannels.AUTHENTICATION:
                            {
                                // An AUTHENTICATION reply also completes a pending connection,
                                // whichever of this and the session-state check happens first.
                                if (isConnecting)
                                {
                                    isConnecting = false;
                                    Log.Out("CLIENT connected");
                                    OnConnectedToServer();
                                }

                                // The server answers with payload byte 1 for accepted and 0 for a
                                // wrong password. Example: the packet {0, 50} arrives here with
                                // dataSize 1 and byte 0 equal to 0.
                                if (readDataBuffer[0] == 0)
                                {
                                    Log.Out("server rejected connection, invalid password");
                                    using (ProfilerUsingFactory.Profile("ConnectionManager callback"))
                                        SingletonMonoBehaviour<ConnectionManager>.Instance.Net_InvalidPassword();
                                }
                                else
                                {
                                    Log.Out("Connection request accepted");
                                }
                                break;
                            }
                        case NetworkCommonSteam.ESteamNetChannels.PING:
                            {
                                // return the received time stamp to the server to allow ping calculation
                                byte[] data = new byte[6];
                                // The first four bytes carry the server's timestamp, which the
                                // server subtracts from its own clock on return; SendData then
                                // overwrites byte 5 with the PING channel.
                                System.Array.Copy(readDataBuffer, data, 6);
                                SendData((int)NetworkCommonSteam.ESteamNetChannels.PING, data);
                                break;
                            }
                        case NetworkCommonSteam.ESteamNetChannels.NETPACKAGE_CHANNEL0:
                        case NetworkCommonSteam.ESteamNetChannels.NETPACKAGE_CHANNEL1:
                            {
                                // Channel packets with no payload are not forwarded.
                                if (dataSize > 0)
                                {
                                    using (ProfilerUsingFactory.Profile("ConnectionManager callback"))
                                        SingletonMonoBehaviour<ConnectionManager>.Instance.Net_DataReceivedClient((byte)channel, readDataBuffer, (int)dataSize);
                                }
                                break;
                            }
                    }
                }
                using (ProfilerUsingFactory.Profile("P2P read packet"))
                    hasMsg = SteamNetworking.ReadP2PPacket(readDataBuffer, (uint)readDataBuffer.Length, out dataSize, out remoteServer, 0);
            }
        }
    }

    /// <summary>
    /// Waits for two frame ends before raising the failure event, so it never fires inside the call
    /// that started the coroutine.
    /// </summary>
    protected IEnumerator connectionFailedLater(string _message)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Steam.Network.ConnectionFailedEv(_message);
    }

    protected void OnLateUpdate()
    {
        SendLateKeepAlive();
    }

    /// <summary>
    /// The keep-alive has zero length and no channel byte; the server skips zero-length packets.
    /// </summary>
    void SendLateKeepAlive()
    {
        using (ProfilerUsingFactory.Profile("SteamSocket.late"))
        {
            if (Steam.ApiStatus == Steam.EInitResult.Ok)
            {
                if (Steam.Network.IsClient || isConnecting)
                {
                    if (requestKeepAlive)
                    {
                        requestKeepAlive = false;
                        bool success = SteamNetworking.SendP2PPacket(serverId, emptyByteArray, 0, EP2PSend.k_EP2PSendReliable);
                        if (!success) Log.Error("send game player failed");
                    }
                }
            }
        }
    }

    // SocketEventsReader callbacks

    protected void OnConnectedToServer()
    {
        // One connection per data channel, indices 0 and 1, matching NETPACKAGE_CHANNEL0 and
        // NETPACKAGE_CHANNEL1.
        INetConnection[] connections = new INetConnection[2];
        for (int i = 0; i < 2; i++)
        {
            connections[i] = new NetConnectionSteam(i, null, this);
        }
        SingletonMonoBehaviour<ConnectionManager>.Instance.SetConnectionToServer(connections);
    }

    protected void OnDisconnectedFromServer()
    {
        // Clearing serverId first means OnUpdate stops polling before the event is raised.
        Disconnect();
        Steam.Network.DisconnectedFromServerEv("disconnect event by channel");
    }

    private void OnP2PSessionConnectFail(P2PSessionConnectFail_t failure)
    {
        // there's a problem with the p2p connection to the server
        if (isConnecting)
        {
            // Failures are only reported for an ongoing attempt, and Disconnect clears its state
            // before the reason is passed on.
            Disconnect();

            Log.Out("P2P failed, to server:" + failure.m_steamIDRemote.m_SteamID.ToString() + " reason:" + ((EP2PSessionError)failure.m_eP2PSessionError).ToString());
            // Error codes that the switch does not list leave the reason empty.
            string reason = string.Empty;
            switch ((EP2PSessionError)failure.m_eP2PSessionError)
            {
                case EP2PSessionError.k_EP2PSessionErrorDestinationNotLoggedIn:
                    reason = "NOT_LOGGED_IN";
                    break;
                case EP2PSessionError.k_EP2PSessionErrorMax:
                    reason = "MAX";
                    break;
                case EP2PSessionError.k_EP2PSessionErrorNone:
                    reason = "NONE";
                    break;
                case EP2PSessionError.k_EP2PSessionErrorNoRightsToApp:
                    reason = "SERVER_RIGHTS";
                    break;
                case EP2PSessionError.k_EP2PSessionErrorNotRunningApp:
                    reason = "APP_ID_CLIENT";
                    break;
                case EP2PSessionError.k_EP2PSessionErrorTimeout:
                    reason = "TIMEOUT";
                    break;
            }

            SingletonMonoBehaviour<ConnectionManager>.Instance.Net_ConnectionFailed(reason);
        }
    }
}
