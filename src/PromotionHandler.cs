using XLua;
using System.Collections.Generic;
using System;
using UnityEngine;
using Newtonsoft.Json;

#if UNITY_STANDALONE_WIN
using LuaInterface;
#endif

#if UNITY_STANDALONE_WIN
[LuaCallCSharp()]
#else
[Hotfix(HotfixFlag.Stateless)]
#endif
public class PromotionHandler : class_HttpRequestHandler_hx
{
    public delegate void HandlerDelegate(bool success);

    HandlerDelegate del = null;

    public PromotionHandler(HandlerDelegate _del = null)
    {
        del = _del;
    }


    public override string subAddress
    {
        get
        {
            return "player_go_up";
        }
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        RetBody retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
        if (statusCode == (int)SERVER_RET.RET_OK && retBody != null)
        {
            CommonObjects.Inst.promotion.Component.celebrate.GetComponent<PromotionCloseBUtton>().setheros(RecordManager.rec.heroMap);

            MonoSingleton<DataStatistics>.instance.SetPlayerLevel(retBody.record.guanzhiLevel);
            RecordManager.Inst.playerRecord = retBody.record;
            RecordManager.rec.lastUpdateTime = NetConfigManager.Inst.SimServerTime;
            RecordManager.Inst.func_UpdateRecord_hx();
            SDkManager.Inst.updateRole();


        }
        if (del != null)
            del(statusCode == (int)SERVER_RET.RET_OK);
    }

    public override void FakeHandle()
    {
        if (del != null)
            del(true);
    }

    [Serializable]
    private class PostBody
    {
    }

    [Hotfix(HotfixFlag.Stateless)]
    [Serializable]
    public class RetBody
    {
        public class_PlayerRecord_Main_hx record;
        public List<string> unlock_hero = new List<string>();
    }
}
