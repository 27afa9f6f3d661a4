using XLua;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;

#if UNITY_STANDALONE_WIN
[LuaCallCSharp()]
#else
[Hotfix(HotfixFlag.Stateless)]
#endif
public class PropsSyncHandler : class_HttpRequestHandler_hx
{
    public delegate void HandlerDelegate(bool success);

    HandlerDelegate del = null;

    public PropsSyncHandler(HandlerDelegate _del = null)
    {
        del = _del;
    }


    public override string subAddress
    {
        get
        {
            return "props_sync";
        }
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        RetBody retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
        if (statusCode == (int)SERVER_RET.RET_OK && retBody != null)
        {

            RecordManager.Inst.playerRecord.propsMap = retBody.props;
        }
        if (del != null)
            del(statusCode == (int)SERVER_RET.RET_OK);
    }

    public override void FakeHandle()
    {
        if (del != null)
            del(true);
    }

    [Hotfix(HotfixFlag.Stateless)]
    [Serializable]
    public class RetBody
    {
        public Dictionary<string, int> props;
    }
}
