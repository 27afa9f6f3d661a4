using XLua;
using System.Collections.Generic;
using System;
using UnityEngine;
using Newtonsoft.Json;

#if UNITY_STANDALONE_WIN
[LuaCallCSharp()]
#else
[Hotfix (HotfixFlag.Stateless)]
#endif
public class LoginWithQuickSDKUerInfoHandler : class_HttpRequestHandler_hx
{
    public delegate void Delegate(bool success, object retBody);

    Delegate del = null;

    public LoginWithQuickSDKUerInfoHandler(string token, string uid, Delegate _del = null)
    {
        request.AddField("token", token);
        request.AddField("uid", uid);

        request.AddField("device_info", SystemInfo.deviceUniqueIdentifier);
        request.AddField("channel_id", "1000");
        del = _del;
    }
    public override ServerType serverType
    {
        get
        {
            return ServerType.LoginServer;
        }
    }

    public override string subAddress
    {
        get
        {
            return "loginQuickSdk";
        }
    }
    public override void func_Handle_hx(int statusCode, string jsonStr)
    {

        if (statusCode == (int)SERVER_RET.RET_OK)
        {
            RetBody retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
            if (retBody != null)
            {
                // 所有的serverInfo
                NetConfigManager.Inst.serverList.Clear();
                foreach (var info in retBody.servers)
                {
                    NetConfigManager.Inst.serverList.Add(info.Value);
                }

                // AC,PW
                NetConfigManager.Inst.ac = retBody.ac;
                NetConfigManager.Inst.pw = retBody.pw;

                del(true, retBody);
                return;
            }

        }

        del(false, null);
    }

    public override void FakeHandle()
    {
        del(true, null);
    }


    [Hotfix(HotfixFlag.Stateless)]
    [Serializable]
    public class RetBody
    {
        public string ac;
        public string pw;
        public string bulletin;
        public Dictionary<int, ServerInfo> servers;
    }
}
