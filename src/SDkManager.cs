using System;
using UnityEngine;
using XLua;

/// <summary>
/// The game's side of the channel SDK: login, payment and the role report.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class SDkManager
{
    private static SDkManager _sInst = null;

    public static SDkManager Inst
    {
        get
        {
            if (_sInst == null)
            {
                _sInst = new SDkManager();
            }
            return _sInst;
        }
    }

    /// <summary>
    /// Channel login; onLogin gets (success, token, uid), which the login server checks.
    /// </summary>
    public void Login(Action<bool, string, string> onLogin)
    {
        ChannelSdk.Login(onLogin);
    }

    /// <summary>
    /// Pays for a product through the channel; onPay (may be null) gets the channel's result code.
    /// </summary>
    public void Pay(string productId, Action<int> onPay)
    {
        ChannelSdk.Pay(productId, onPay);
    }

    /// <summary>
    /// Tells the channel the player's role as it is now (after a level change).
    /// </summary>
    public void updateRole()
    {
        class_PlayerRecord_Main_hx rec = RecordManager.rec;
        ServerInfo server = NetConfigManager.Inst.currentServerInfo;
        ChannelSdk.UpdateRole(rec.uid, rec.recordName, rec.guanzhiLevel, server != null ? server.id.ToString() : string.Empty);
    }
}
