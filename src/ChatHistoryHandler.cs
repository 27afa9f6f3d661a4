/*
 * Asks the chat server for one page of a channel's history and hands the parsed messages to the
 * callback. The constructor serializes the body into the raw request data at once, so the channel,
 * id and time are fixed for the handler's life. func_Handle_hx later parses the reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using XLua;

/// <summary>
/// Pages a chat channel's history. time 0 asks for the most recent messages; any other value asks
/// for messages older than it.
/// </summary>
[Hotfix]
public class ChatHistoryHandler : class_HttpRequestHandler_hx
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
            return "chat_history";
        }
    }

    public delegate void Delegate(bool success, System.Object retBody);

    private PostBody postBody;
    private Delegate del;

    public ChatHistoryHandler(ChatManager.ChatChannel _channel, string _channelID, long _time, Delegate _del = null)
    {
        this.postBody = new PostBody();
        this.postBody.channel = (int)_channel;
        this.postBody.channelID = _channelID;
        this.postBody.time = _time;
        var jsonStr = JsonConvert.SerializeObject(this.postBody);
        this.request.RawData = Encoding.UTF8.GetBytes(jsonStr);
        this.del = _del;
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        // Success is reported only for an OK status whose body parses to a non-null list. Any
        // other status, or a body that parses to null, reports failure with a null body.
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
        // Reports success with a null body, so a callback must accept success without messages.
        this.del(true, null);
    }

    [Serializable]
    [Hotfix]
    public class PostBody
    {
        public int channel;
        public string channelID;
        public long time;
    }
}
