using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using XLua;

/// <summary>
/// Asks the pay server whether a payment has been credited. Only a status 1000 reply counts as
/// paid; its resource totals are then written into the player record.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class CheckPayHandler : class_HttpRequestHandler_hx
{
    public delegate void Delegate(bool success, object retBody);

    Delegate del = null;

    public CheckPayHandler(string _transactionId, Delegate _del = null)
    {
        PostBody postBody = new PostBody();
        postBody.transaction_id = _transactionId;
        postBody.User_Id = RecordManager.rec.uid;

        string strData = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.UTF8.GetBytes(strData);

        del = _del;
    }

    public override ServerType serverType
    {
        get
        {
            return ServerType.PayServer;
        }
    }

    public override string subAddress
    {
        get
        {
            return "check_pay";
        }
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == 1000)
        {
            RetBody retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
            if (retBody != null && retBody.resource != null)
            {
                // The reply carries totals, so the credited gold replaces the local value.
                RecordManager.Inst.func_SetRes_hx(retBody.resource);
                RecordManager.Inst.func_UpdateRecord_hx();
                del(true, retBody);
                return;
            }
        }

        del(false, null);
    }

    /// <summary>
    /// Offline mode never confirms a payment.
    /// </summary>
    public override void FakeHandle()
    {
        del(false, null);
    }

    [Hotfix(HotfixFlag.Stateless)]
    [Serializable]
    public class PostBody
    {
        public string transaction_id;
        public string User_Id;
    }

    [Hotfix(HotfixFlag.Stateless)]
    [Serializable]
    public class RetBody
    {
        public Dictionary<string, long> resource;
    }
}
