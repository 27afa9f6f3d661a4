using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using UnityEngine;
using XLua;
using Debug = UnityEngine.Debug;

/// <summary>
/// Network settings of the game: the server address per ServerType (the setting read from
/// Resources/NetConfig.json), the channel, the server list and chosen servers, the account handed
/// out by the login server, and the simulated server clock.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class NetConfigManager
{
    private static NetConfigManager _sInst = null;

    public static NetConfigManager Inst
    {
        get
        {
            if (_sInst == null)
            {
                _sInst = new NetConfigManager();
                _sInst.Load();
            }
            return _sInst;
        }
    }

    /// <summary>
    /// Base address per server, ending in "/"; a handler's subAddress is appended to it.
    /// </summary>
    public Dictionary<ServerType, string> serverAddress = new Dictionary<ServerType, string>();

    public string channelId;
    public string channel;

    public string deviceInfo
    {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }

    /// <summary>
    /// Account and password handed out by the login server.
    /// </summary>
    public string ac;
    public string pw;

    public List<ServerInfo> serverList = new List<ServerInfo>();
    /// <summary>
    /// The server the player plays on (chat rooms are named after its id).
    /// </summary>
    public ServerInfo currentServerInfo;
    /// <summary>
    /// The logic server that payment orders name.
    /// </summary>
    public ServerInfo logicServerInfo;

    private const long BeijingOffsetSeconds = 8 * 3600;
    private const long SecondsPerDay = 24 * 3600;

    /// <summary>
    /// Server clock minus local clock, in seconds, as last learned from the server.
    /// </summary>
    private long timeOffset = 0;

    public string GetServerAddress(ServerType t)
    {
        string address;
        if (!serverAddress.TryGetValue(t, out address))
        {
            Debug.LogError("NetConfigManager: no address for " + t);
            return string.Empty;
        }
        return address;
    }

    /// <summary>
    /// Records a server time the game has learned (Unix seconds); SimServerTime runs on from it.
    /// </summary>
    public void SetServerTime(long serverTime)
    {
        timeOffset = serverTime - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// Server clock in Unix seconds: the local clock moved by the offset last learned from the server
    /// (none learned: the local clock).
    /// </summary>
    public long SimServerTime
    {
        get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds() + timeOffset; }
    }

    /// <summary>
    /// Seconds since the last Beijing (UTC+8) midnight by the server clock.
    /// </summary>
    public long SimServerTime_BJ24Hours
    {
        get { return (SimServerTime + BeijingOffsetSeconds) % SecondsPerDay; }
    }

    /// <summary>
    /// How far the server clock is ahead of the local clock, in seconds.
    /// </summary>
    public long serverTimeOffset
    {
        get { return timeOffset; }
    }

    /// <summary>
    /// On a network that only speaks IPv6, a server host name that resolves to IPv6 addresses
    /// alone is replaced by its IPv6 address. Addresses written as IP literals stay as they are.
    /// </summary>
    public void CheckIPV6()
    {
        List<ServerType> types = new List<ServerType>(serverAddress.Keys);
        for (int i = 0; i < types.Count; i++)
        {
            Uri uri;
            if (!Uri.TryCreate(serverAddress[types[i]], UriKind.Absolute, out uri) || uri.HostNameType != UriHostNameType.Dns)
            {
                continue;
            }
            IPAddress[] addresses;
            try
            {
                addresses = Dns.GetHostAddresses(uri.DnsSafeHost);
            }
            catch (SocketException e)
            {
                Debug.LogWarning(string.Format("CheckIPV6: {0} not resolved: {1}", uri.Host, e.Message));
                continue;
            }
            IPAddress v6 = null;
            bool hasV4 = false;
            for (int j = 0; j < addresses.Length; j++)
            {
                if (addresses[j].AddressFamily == AddressFamily.InterNetwork)
                {
                    hasV4 = true;
                }
                else if (addresses[j].AddressFamily == AddressFamily.InterNetworkV6 && v6 == null)
                {
                    v6 = addresses[j];
                }
            }
            if (!hasV4 && v6 != null)
            {
                UriBuilder builder = new UriBuilder(uri);
                builder.Host = "[" + v6 + "]";
                serverAddress[types[i]] = builder.Uri.ToString();
                Debug.Log(string.Format("CheckIPV6: {0} uses {1}", types[i], serverAddress[types[i]]));
            }
        }
    }

    private void Load()
    {
        TextAsset asset = Resources.Load<TextAsset>("NetConfig");
        if (asset == null)
        {
            Debug.LogError("NetConfigManager: Resources/NetConfig is missing");
            return;
        }
        JObject settings = JObject.Parse(asset.text);
        foreach (ServerType t in Enum.GetValues(typeof(ServerType)))
        {
            JToken address = settings[t.ToString()];
            if (address != null)
            {
                serverAddress[t] = (string)address;
            }
        }
        channelId = (string)settings["channelId"];
        channel = (string)settings["channel"];
    }
}
