/*
 * Enters the master feature with an empty request body. A successful reply replaces
 * playerRecord.masterMap and stamps it with the simulated server time. The callback learns only
 * whether the status was RET_OK.
 */
using UnityEngine;
using Newtonsoft.Json;
using XLua;

[Hotfix]
public class EnterMasterHandler : class_HttpRequestHandler_hx {

  public override string subAddress { get { return "enter_master"; } }

  public delegate void EnterMasterHandlerDelegate(bool success);
  EnterMasterHandlerDelegate del;

  public EnterMasterHandler(EnterMasterHandlerDelegate _del = null) {
    del = _del;
  }

  public override void func_Handle_hx(int statusCode, string jsonStr) {
    // A success reply replaces the master data; success is reported from the status alone.
    Record_Master ret = JsonConvert.DeserializeObject<Record_Master>(jsonStr);
    if (statusCode == (int)SERVER_RET.RET_OK && ret != null) {
      RecordManager.Inst.playerRecord.masterMap = ret;
      // The stamp goes on the object just assigned, so it marks when this reply was applied.
      RecordManager.Inst.playerRecord.masterMap.lastUpdateTime = NetConfigManager.Inst.SimServerTime;

    }
    if (del != null)
      del(statusCode == (int)SERVER_RET.RET_OK);
  }
  public override void FakeHandle() {
    if (del != null)
      del(true);
  }
}
