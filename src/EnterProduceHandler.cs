/*
 * Requests the production state from the logic server with an empty body. On RET_OK, the reply
 * replaces playerRecord.produceMap, func_SetLastUpdateTime_hx stamps it with the simulated server
 * time, and func_UpdateRecord_hx runs. The callback then gets the status code, whatever it was.
 */
using UnityEngine;
using Newtonsoft.Json;
using XLua;

[Hotfix]
public class EnterProduceHandler : class_HttpRequestHandler_hx {

  public override ServerType serverType { get { return ServerType.LogicServer; } }
  public override string subAddress { get { return "enter_produce"; } }

  public delegate void EnterProduceHandlerDelegate(int statusCode);
  EnterProduceHandlerDelegate del;

  public EnterProduceHandler(EnterProduceHandlerDelegate _del = null) {
    del = _del;
  }

  public override void func_Handle_hx(int statusCode, string jsonStr) {
    if (statusCode == (int)SERVER_RET.RET_OK) {
      Record_ProduceMap produceMap = JsonConvert.DeserializeObject<Record_ProduceMap>(jsonStr);
      RecordManager.Inst.playerRecord.produceMap = produceMap;
      RecordManager.Inst.playerRecord.produceMap.func_SetLastUpdateTime_hx(NetConfigManager.Inst.SimServerTime);
      RecordManager.Inst.func_UpdateRecord_hx();
    }
    if (del != null)
      del(statusCode);
  }
  public override void FakeHandle() {
  }
}
