/*
 * Keeps a message list per chat channel and sends chat and history requests through handler
 * objects, replacing or extending the stored list in each response callback. Each successful
 * response invokes OnMsgUpdate, if subscribed, with the channel and its whole list. World channel
 * sends use a separate handler whose response body carries the message list. A channel's list is
 * created by a RecentMsg or NewMsg history fetch; reading it before then throws
 * KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AssetBundles;
using Newtonsoft.Json;
using UnityEngine;
using XLua;

public class ChatManager : MonoSingleton<ChatManager>
{
    public enum ChatChannel
    {
        ServerChannel = 1,
        UnionChannel = 2,
        WorldChannel = 3,
        GVG = 4,
    }

    public enum LoginStatus
    {
        Idle,
        WIP,
        Success
    }

    public enum MessageUpdateReason
    {
        RecentMsg,
        HistoryMsg,
        NewMsg,
    }

    [Serializable]
    [Hotfix(HotfixFlag.Stateless)]
    public class ChatMsg
    {
        public long time;//时间
        public string text;//消息 
        public ChatHandler.RoleBaseInfo roleBaseInfo;//角色信息
    }

    private string GameUID
    {
        get { return RecordManager.rec.uid; }
    }

    private string GameNickName
    {
        get { return RecordManager.rec.recordName; }
    }

    private string GameServerId
    {
        get { return NetConfigManager.Inst.currentServerInfo.id.ToString(); }
    }

    /// <summary>
    /// Raised after each successful send or history fetch with the channel, its full stored list
    /// and an update reason.
    /// </summary>
    public Action<ChatChannel, List<ChatMsg>, MessageUpdateReason> OnMsgUpdate;

    private ChatChannel _currentChannel = ChatChannel.ServerChannel;
    public ChatChannel currentChannel
    {
        get { return _currentChannel; }
        set
        {
            _currentChannel = value;
        }
    }

    /// <summary>
    /// Starts empty; in this class an entry is added only when a response callback assigns it.
    /// </summary>
    [HideInInspector]
    public Dictionary<ChatChannel, List<ChatMsg>> msgList = new Dictionary<ChatChannel, List<ChatMsg>>();

    private string currentWildCard;

    public LoginStatus serverStatus;
    public LoginStatus channelStatus;

    private static string MakeTime(long t)
    {
        return CommonFunctions.MakeDataTimeString(t, "yyyy-mm-dd hh:nn:ss");
    }

    /// <summary>
    /// Scratch counter and flag shared by the duplicate-text scans in both send callbacks.
    /// </summary>
    int i;

    bool isShow;
    
    public void InitYunva()
    {
    }

    public void Login()
    {
    }

    public void Logout()
    {
    }

    public void LoginChannel(ChatChannel channel)
    {
    }

    /// <summary>
    /// 发送消息到指定频道
    /// </summary>
    public void SendMsg(ChatChannel _channel, string _msgText)
    {
        // World messages use their own handler and response type, so they are handled elsewhere.
        if (_channel == ChatChannel.WorldChannel)
        {
            SendWorldMsg(_msgText);
            return;
        }

        ChatHandler handler = new ChatHandler(_channel, _msgText, NetConfigManager.Inst.channelId, (success, obj) =>
        {
            var _history_msg = (List<ChatMsg>)obj;
            if (success)
            {
                i = 0;
                isShow = false;
                // Scans the channel's list as it was before this response, checking only positions
                // 0 to 9, so a match further down is ignored. The warning is shown, but the new
                // list is still stored.
                foreach (var msg in msgList[_channel])
                {
                    if (i < 10 && msg.text.Contains(_msgText))
                    {
                        isShow = true;
                        break;
                    }
                    isShow = false;
                    i++;
                }
                if (isShow)
                {
                    MessageVC.Show("不能发重复的消息");
                }
                // Replaces rather than appends: the returned list becomes the whole channel list.
                msgList[_channel] = _history_msg;
                if (OnMsgUpdate != null)
                {
                    OnMsgUpdate(_channel, msgList[_channel], MessageUpdateReason.NewMsg);
                }
            }
            else
            {
                MessageVC.Show("消息发送失败");
            }
        });
        handler.func_Send_hx();
    }

    public void SendWorldMsg(string _msgText)
    {
        WorldChatHandler handler = new WorldChatHandler(_msgText, NetConfigManager.Inst.channelId, (success, obj) =>
        {
            var response = (WorldChatHandler.RetBody)obj;
            if (success)
            {
                i = 0;
                isShow = false;
                foreach (var msg in msgList[ChatChannel.WorldChannel])
                {
                    if (i < 10 && msg.text.Contains(_msgText))
                    {
                        isShow = true;
                        break;
                    }
                    isShow = false;
                    i++;
                }
                if (isShow)
                {
                    MessageVC.Show("不能发重复的消息");
                }
                // Same scan as in SendMsg, but here the new list comes from response.msgs.
                msgList[ChatChannel.WorldChannel] = response.msgs;
                if (OnMsgUpdate != null)
                {
                    OnMsgUpdate(ChatChannel.WorldChannel, msgList[ChatChannel.WorldChannel], MessageUpdateReason.NewMsg);
                }
            }
            else
            {
                MessageVC.Show("消息发送失败");
            }
        });
        handler.func_Send_hx();
    }

    public void GetMoreHistoryMsg(ChatChannel _channel, MessageUpdateReason _reason, bool showLoading = false)
    {
        long time = 0;
        // A history request passes the last stored message's time minus one, so a last time of
        // 5000 gives 4999. Recent fetches and empty lists pass 0. The count is read only for
        // HistoryMsg, so a RecentMsg fetch works before the channel has a list.
        if (_reason == MessageUpdateReason.HistoryMsg && msgList[_channel].Count > 0)
        {
            var msgs = msgList[_channel];
            time = msgs[msgs.Count - 1].time - 1;
        }

        ChatHistoryHandler handler = new ChatHistoryHandler(_channel, NetConfigManager.Inst.channelId, time, (success, obj) =>
        {
            var _history_msg = (List<ChatMsg>)obj;
            if (success)
            {
                // RecentMsg and NewMsg replace the list. HistoryMsg appends the returned batch to
                // the end, which needs the list to exist already.
                if (_reason == MessageUpdateReason.NewMsg || _reason == MessageUpdateReason.RecentMsg)
                {
                    msgList[_channel] = _history_msg;
                }
                else if (_reason == MessageUpdateReason.HistoryMsg)
                {
                    MessageVC.Show("成功获得历史消息！");
                    msgList[_channel].AddRange(_history_msg);
                }
                if (OnMsgUpdate != null)
                {
                    // Listeners receive NewMsg here, whatever _reason was requested.
                    OnMsgUpdate(_channel, msgList[_channel], MessageUpdateReason.NewMsg);
                }
            }
            else
            {
                MessageVC.Show("消息发送失败");
            }
        }) { showLoading = showLoading };
        handler.func_Send_hx();
    }

    void RegistNodify()
    {

    }

    string MakeServerWildCard()
    {
        // For server id 12 this gives "server_12".
        return string.Format("server_{0}", NetConfigManager.Inst.currentServerInfo.id);
    }

    string MakeUnionWildCard()
    {
        // Adds the union id from the player's record, so server 12 and union 5 give "union_12_5".
        return string.Format("union_{0}_{1}", NetConfigManager.Inst.currentServerInfo.id, RecordManager.rec.LMMap.id);
    }

    void LoginChatServer()
    {
        serverStatus = LoginStatus.Success;
        LoginChannel(ChatChannel.ServerChannel);
    }

    void LogoutYunvaServer()
    {
    }

    public void NetStateNotify(object data)
{
}

void OnChannelMeageNotify(object data)
{
}

/// <summary>
/// Snapshot of the local player's identity fields that can be serialised to JSON.
/// </summary>
[Serializable]
public class ChatMsgExt
{
    public string uid;
    public int vipLevel;
    public string kingIdc;
    public string nickName;

    public static ChatMsgExt Mine()
    {
        // Copies the current record values into a new object. kingIdc is filled from the record's
        // Clothes field.
        var e = new ChatMsgExt();
        e.uid = RecordManager.rec.uid;
        e.vipLevel = RecordManager.rec.vipLevel;
        e.kingIdc = RecordManager.rec.Clothes;
        e.nickName = RecordManager.rec.recordName;
        return e;
    }

    public string Serialize()
    {
        // Newtonsoft writes the four public fields with their names as JSON keys.
        return JsonConvert.SerializeObject(this);
    }
}

}
