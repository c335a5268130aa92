/*
 * Channel numbers that every Steam packet carries in its last byte.
 */
using Steamworks;

public class NetworkCommonSteam
{
    public enum ESteamNetChannels : byte
    {
        NETPACKAGE_CHANNEL0 = 0,
        NETPACKAGE_CHANNEL1 = 1,
        AUTHENTICATION = 50,
        PING = 60,
    }
}
