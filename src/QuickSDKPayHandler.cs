#if UNITY_STANDALONE_WIN
using XLua;
#else
using XLua;
#endif
using System;
using System.Text;
using Newtonsoft.Json;

#if UNITY_STANDALONE_WIN
[LuaCallCSharp()]
#else
[Hotfix(HotfixFlag.Stateless)]
#endif
public class QuickSDKPayHandler : class_HttpRequestHandler_hx
{
    public delegate void Delegate(bool success,object retBody);

    Delegate del = null;


    public QuickSDKPayHandler(string _goodsId ,Delegate _del = null)
    {
        class_Config_IAPTable_hx.class_Entry_hx goods = ConfigManager.Inst.config_IAPTable.FindGoods(_goodsId);

        PostBody postBody = new PostBody()
        {
            GS = NetConfigManager.Inst.logicServerInfo.location,
            Product_Id = goods.id, // IAP中的id
            Product_Price = goods.pay,
            User_Id = RecordManager.rec.uid,
            UserName = RecordManager.rec.recordName,
            Server_Id = NetConfigManager.Inst.logicServerInfo.id,
            serverName = NetConfigManager.Inst.logicServerInfo.name,
            channel_id = NetConfigManager.Inst.channelId,
            device_info = NetConfigManager.Inst.deviceInfo
        };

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
            return "quickpay";
        }
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == 1000)
        {
            RetBody retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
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

    #region PostBody
    [Hotfix(HotfixFlag.Stateless)]
    [Serializable]
    public class PostBody
    {
        public string GS;
        public string Product_Id;
        public int Product_Price;
        public string User_Id;
        public string UserName;
        public int Server_Id;
        public string serverName;
        public string channel_id;
        public string device_info;
    }

    [Hotfix(HotfixFlag.Stateless)]
    [Serializable]
    public class RetBody
    {
        public string orderId;
    }
    #endregion
}
