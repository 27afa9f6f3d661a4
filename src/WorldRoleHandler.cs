/*
 * Asks the logic server's "player_base_info_internal" endpoint for another player's base info by
 * uid. It hands the reply, parsed as PlayerInfoHandler.RetBody, to the callback. Unlike the visit
 * and chat handlers, it writes nothing into the local record.
 */
using System.Text;
using Newtonsoft.Json;
using System;
using XLua;

[Hotfix]
public class WorldRoleHandler : class_HttpRequestHandler_hx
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
            return "player_base_info_internal";
        }
    }

    private PostBody postBody;
    private Action<bool, System.Object> del;

    public WorldRoleHandler(string uid, Action<bool, System.Object> _del = null)
    {
        this.postBody = new PostBody();
        this.postBody.uid = uid;
        var jsonStr = JsonConvert.SerializeObject(this.postBody);
        this.request.RawData = Encoding.UTF8.GetBytes(jsonStr);
        this.del = _del;
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)SERVER_RET.RET_OK)
        {
            // The reply shape is shared with PlayerInfoHandler; a body that parses to null is
            // still passed on as success.
            PlayerInfoHandler.RetBody retBody = JsonConvert.DeserializeObject<PlayerInfoHandler.RetBody>(jsonStr);
            this.del(true, retBody);
            return;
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
        public string uid;
    }
}
