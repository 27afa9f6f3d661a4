using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using XLua;

/// <summary>
/// Posts one message to a chat channel (all but the world channel, which has WorldChatHandler).
/// The reply is the channel's recent message list, which the caller puts in place of its cache.
/// </summary>
[Hotfix]
public class ChatHandler : class_HttpRequestHandler_hx
{
    public override ServerType serverType
    {
        get
        {
            return ServerType.ChatServer;
        }
    }

    public override string subAddress
    {
        get
        {
            return "chat";
        }
    }

    public delegate void Delegate(bool success, System.Object retBody);

    private PostBody postBody;
    private Delegate del;

    /// <summary>
    /// The channel goes out as its number (ChatManager.ChatChannel values are fixed for this).
    /// </summary>
    public ChatHandler(ChatManager.ChatChannel _channel, string _text, string _channelID, Delegate _del = null)
    {
        this.postBody = new PostBody();
        this.postBody.channel = (int)_channel;
        this.postBody.speak = _text;
        this.postBody.channelID = _channelID;
        var jsonStr = JsonConvert.SerializeObject(this.postBody);
        this.request.RawData = Encoding.UTF8.GetBytes(jsonStr);
        this.del = _del;
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)SERVER_RET.RET_OK)
        {
            List<ChatManager.ChatMsg> msgs = JsonConvert.DeserializeObject<List<ChatManager.ChatMsg>>(jsonStr);
            if (msgs != null)
            {
                this.del(true, msgs);
                return;
            }
        }
        this.del(false, null);
    }

    public override void FakeHandle()
    {
        this.del(true, null);
    }

    [Serializable]
    [Hotfix]
    public class PostBody
    {
        public int channel;
        public string speak;
        public string channelID;
    }

    /// <summary>
    /// Sender details carried by every chat message (ChatManager.ChatMsg.roleBaseInfo).
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RoleBaseInfo
    {
        public string record_name;
        public string server_id;
        public string idc;
        public int vip;
        public string uid;
    }
}
