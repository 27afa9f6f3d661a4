using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using XLua;

/// <summary>
/// Asks for the palace's king list and whether today's salary can still be taken. The reply is
/// handed to the caller, which copies it into PalaceVC; the player record is not touched.
/// </summary>
[Hotfix]
public class PalaceHandler : class_HttpRequestHandler_hx
{
    public enum Module
    {
        list,
    }

    public delegate void Delegate(bool success, object retBody);

    Delegate del;
    PostBody postBody;

    public PalaceHandler(Module _module, Delegate _del = null)
    {
        postBody = new PostBody();
        postBody.module = _module.ToString();
        string str = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.UTF8.GetBytes(str);

        del = _del;
    }

    public override string subAddress
    {
        get
        {
            return "palace";
        }
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)SERVER_RET.RET_OK)
        {
            RetBody_List retBody = JsonConvert.DeserializeObject<RetBody_List>(jsonStr);
            if (retBody != null)
            {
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

    [Serializable]
    [Hotfix]
    public class PostBody
    {
        public string module;
    }

    /// <summary>
    /// record holds one entry per king title holder; idcText on each entry gives the title name.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody_List
    {
        public List<RankHandler.RetBody_Get.RankEntry> record;
        public bool salaryAvailable;
    }
}
