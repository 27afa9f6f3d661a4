using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using XLua;

/// <summary>
/// Fetches the whole player record before the home and city screens open. No body is posted; the
/// reply replaces RecordManager.Inst.playerRecord, and the running XGSR events it lists (by event_id)
/// replace RecordManager.Inst.xgsrEventMap.
/// </summary>
[Hotfix]
public class HomeInfoHandler : class_HttpRequestHandler_hx
{
    public delegate void Delegate(bool success);

    Delegate del = null;

    public HomeInfoHandler(Delegate _del = null)
    {
        del = _del;
    }

    public override string subAddress
    {
        get
        {
            return "home_info";
        }
    }

    /// <summary>
    /// Only a status 1000 reply that carries a record counts as success; otherwise the record is
    /// left as it was.
    /// </summary>
    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)SERVER_RET.RET_OK)
        {
            RetBody retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
            if (retBody != null && retBody.record != null)
            {
                RecordManager.Inst.playerRecord = retBody.record;
                if (retBody.xgsrEventMap != null)
                {
                    RecordManager.Inst.xgsrEventMap = retBody.xgsrEventMap;
                }
                // Stamped like PromotionHandler, so local timers count from this reply.
                RecordManager.rec.lastUpdateTime = NetConfigManager.Inst.SimServerTime;
                RecordManager.Inst.func_UpdateRecord_hx();
                del(true);
                return;
            }
        }
        del(false);
    }

    public override void FakeHandle()
    {
        del(true);
    }

    [Hotfix]
    [Serializable]
    public class RetBody
    {
        public class_PlayerRecord_Main_hx record;
        public Dictionary<string, class_Record_XgsrEvent_hx> xgsrEventMap;
    }
}
