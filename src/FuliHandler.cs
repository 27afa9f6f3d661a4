using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using XLua;

/// <summary>
/// Welfare claims go to "fuli": sign takes today's sign-in reward, firstpay the first-charge reward,
/// vip the VIP welfare rewards not yet taken. The reply's totals and VIP record replace the player's
/// before the callback, which gets the status code (a repeated sign-in is refused with
/// SERVER_RET.RET_REPEAT_SIGN_DAY).
/// </summary>
[Hotfix]
public class FuliHandler : class_HttpRequestHandler_hx
{
    public enum Module
    {
        sign,
        firstpay,
        vip,
    }

    public delegate void Delegate(int statusCode, RetBody retBody);

    public override string subAddress
    {
        get
        {
            return "fuli";
        }
    }

    Delegate del;

    public FuliHandler(Module _module, Delegate _del = null)
    {
        PostBody postBody = new PostBody();
        postBody.module = _module.ToString();
        string str = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.UTF8.GetBytes(str);

        del = _del;
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)SERVER_RET.RET_OK)
        {
            RetBody retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
            if (retBody != null)
            {
                retBody.func_Set_hx();
                RecordManager.Inst.func_UpdateRecord_hx();
            }
            del(statusCode, retBody);
            return;
        }
        del(statusCode, null);
    }

    public override void FakeHandle()
    {
        del((int)SERVER_RET.RET_OK, null);
    }

    [Serializable]
    [Hotfix]
    public class PostBody
    {
        public string module;
    }

    /// <summary>
    /// resource and props are the player's new totals; VipMap, when present, the VIP record with
    /// the rewards now taken.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody
    {
        public Dictionary<string, long> resource;
        public Dictionary<string, int> props;
        public class_Record_VipMap_hx VipMap;

        public void func_Set_hx()
        {
            if (resource != null)
            {
                RecordManager.Inst.func_SetRes_hx(resource);
            }
            if (props != null)
            {
                RecordManager.Inst.func_SetProps_hx(props);
            }
            if (VipMap != null)
            {
                RecordManager.rec.VipMap = VipMap;
            }
        }
    }
}
