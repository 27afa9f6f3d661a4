/*
 * Posts a chat line to the logic server's "world_chat" endpoint and, on success, applies the
 * returned props to the player record before handing the reply to the callback. The request body
 * carries the text, the channel id and an item id read from TextRes under "Chat_Props", encoded as
 * UTF-8 JSON.
 */
using System.Text;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using XLua;

[Hotfix]
public class WorldChatHandler : class_HttpRequestHandler_hx
{
    public override ServerType serverType
    {
        get
        {
            return ServerType.LogicServer;
        }
    }
    public override string subAddress
    {
        get
        {
            return "world_chat";
        }
    }

    private PostBody postBody;
    private Action<bool, System.Object> del;

    public WorldChatHandler(string _text, string channelID, Action<bool, System.Object> _del = null)
    {
        this.postBody = new PostBody();
        this.postBody.speak = _text;
        this.postBody.channelID = channelID;
        // The item id comes from text resources, not from the caller.
        this.postBody.id = TextRes.Get("Chat_Props", null);
        var jsonStr = JsonConvert.SerializeObject(this.postBody);
        this.request.RawData = Encoding.UTF8.GetBytes(jsonStr);
        this.del = _del;
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)SERVER_RET.RET_OK)
        {
            RetBody retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
            // Set runs before the callback, so the callback already sees the updated props.
            retBody.Set();
            this.del(true, retBody);
            return;
        }
        // Non-OK status: the callback gets false and null, and props are not touched.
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
        public string speak;
        public string channelID;
        public string id;
    }
    [Serializable]
    [Hotfix]
    public class RetBody
    {
        public List<ChatManager.ChatMsg> msgs;
        public Dictionary<string, int> props;

        public void Set()
        {
            RecordManager.Inst.func_SetProps_hx(this.props);
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }
}
