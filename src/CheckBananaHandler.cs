/*
 * Asks the pay server to check an order for the current user and reports the outcome through an
 * optional callback. The constructor puts the order id, and the user id from
 * RecordManager.rec.uid, into the request as form fields. When the reply arrives, a status of 1000
 * is deserialized into RetBody and passed on as success. Any other status passes failure with no
 * body.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System;
using XLua;

[Hotfix]
public class CheckBananaHandler : class_HttpRequestHandler_hx
{
    public override string subAddress { get { return "iappcheck"; } }
    public override ServerType serverType { get { return ServerType.PayServer; } }

    [Serializable]
    [Hotfix]
    public class PostBody
    {
        public string User_Id;
        public string order_id;
    }
    PostBody postBody;

    Action<bool, RetBody> del;

    public CheckBananaHandler(string _orderId, Action<bool, RetBody> _del = null)
    {
        PostBody postBody = new PostBody();
        postBody.order_id = _orderId;
        postBody.User_Id = RecordManager.rec.uid;
        // Both values go out as form fields, not as a JSON body in request.RawData as in the other
        // handlers.
        request.AddField("order_id", postBody.order_id);
        request.AddField("User_Id", postBody.User_Id);
        del = _del;
    }

    [Serializable]
    [Hotfix]
    public class XGSRRankInfo
    {
        public RankHandler.RetBody_Get.RankEntry[] uranking;
        public RankHandler.RetBody_Get.RankEntry[] pranking;
        public int[] my_urank;
        public int[] my_prank;
        public string union_name;
    }

    [Serializable]
    [Hotfix]
    public class RetBody
    {
        public string url;
        public string code;
        public string order;
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == 1000)
        {
            RetBody a = JsonConvert.DeserializeObject<RetBody>(jsonStr);
            if (a != null)
            {
            }
            del(true, a);
        }
        else
        {
            del(false, null);
        }
    }

    /// <summary>
    /// The offline path reports success with no reply body.
    /// </summary>
    public override void FakeHandle()
    {
        del(true, null);
    }
}
