using UnityEngine;

/// <summary>
/// Init prepares what the screens need before GameStateManager registers them.
/// </summary>
public class State
{
    /// <summary>
    /// Loads the network settings (server addresses, channel) before any screen can send a request.
    /// </summary>
    public static void Init()
    {
        NetConfigManager net = NetConfigManager.Inst;
        Debug.Log(string.Format("State.Init: {0} server addresses, channel {1}", net.serverAddress.Count, net.channelId));
    }
}
