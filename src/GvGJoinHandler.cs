using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using XLua;

/// <summary>
/// Joins the cross-server yamen event by using a join item. Nobody waits for the answer: on
/// success the event is marked joined and the item count is taken from the reply.
/// </summary>
[Hotfix]
public class GvGJoinHandler : class_HttpRequestHandler_hx
{
    public override string subAddress
    {
        get
        {
            return "gvg_join";
        }
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)SERVER_RET.RET_OK)
        {
            RetBody retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
            if (RecordManager.rec.gvgMap != null && RecordManager.rec.gvgMap.gvg != null)
            {
                RecordManager.rec.gvgMap.gvg.join = true;
            }
            if (retBody != null && retBody.props != null)
            {
                RecordManager.Inst.func_SetProps_hx(retBody.props);
            }
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    [Serializable]
    [Hotfix]
    public class RetBody
    {
        public Dictionary<string, int> props;
    }
}
