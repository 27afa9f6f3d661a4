using System.Collections.Generic;
using UnityEngine;
using XLua;

/// <summary>
/// Game analytics: tutorial steps, charges and the player's level, handed on to TalkingData as
/// events.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class DataStatistics : MonoSingleton<DataStatistics>
{
    public void OnLevelBegin(string levelId)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("level", levelId);
        TalkingDataGA.OnEvent("Level_Begin", data);
    }

    public void OnLevelComplete(string levelId)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("level", levelId);
        TalkingDataGA.OnEvent("Level_Complete", data);
    }

    /// <summary>
    /// A charge was started: pay is the price in currency, virtualAmount what it buys in game.
    /// </summary>
    public void OnChargeRequest(string orderId, string productId, int pay, string currency, double virtualAmount, string channel)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("orderId", orderId);
        data.Add("productId", productId);
        data.Add("pay", pay);
        data.Add("currency", currency);
        data.Add("virtualAmount", virtualAmount);
        data.Add("channel", channel);
        TalkingDataGA.OnEvent("Charge_Request", data);
    }

    public void OnChargeSuccess(string orderId)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("orderId", orderId);
        TalkingDataGA.OnEvent("Charge_Success", data);
    }

    public void SetPlayerLevel(int level)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("level", level);
        TalkingDataGA.OnEvent("Player_Level", data);
    }
}
