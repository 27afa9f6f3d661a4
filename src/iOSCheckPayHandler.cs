using System;
using System.Text;
using Newtonsoft.Json;
using XLua;

/// <summary>
/// Sends an App Store receipt to the pay server for verification. The caller needs only the
/// server's code (1000 ok; 1 and 10 retry; 11 and 17 invalid receipt), so nothing is parsed.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class iOSCheckPayHandler : class_HttpRequestHandler_hx
{
    public delegate void Delegate(bool success, int statusCode);

    Delegate del = null;

    public iOSCheckPayHandler(ReceiptVerifier.VerifyInfo _info, Delegate _del = null)
    {
        PostBody postBody = new PostBody();
        postBody.User_Id = RecordManager.rec.uid;
        postBody.product_id = _info.productId;
        postBody.transaction_id = _info.transactionId;
        postBody.receipt = _info.receipt;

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
            return "ios_check_pay";
        }
    }

    /// <summary>
    /// success tells whether the pay server answered at all: an unreachable server or an
    /// unreadable reply comes in as RET_SERVER_ERROR. The code itself is judged by the caller.
    /// </summary>
    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        del(statusCode != (int)SERVER_RET.RET_SERVER_ERROR, statusCode);
    }

    /// <summary>
    /// Offline mode never confirms a payment.
    /// </summary>
    public override void FakeHandle()
    {
        del(false, (int)SERVER_RET.RET_NOT_OK);
    }

    [Hotfix(HotfixFlag.Stateless)]
    [Serializable]
    public class PostBody
    {
        public string User_Id;
        public string product_id;
        public string transaction_id;
        public string receipt;
    }
}
