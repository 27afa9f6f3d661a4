/*
 * Requests entry to a stage with an empty body. On RET_OK, the reply's battle map and soldier
 * count overwrite the player record, and then func_UpdateRecord_hx runs.
 */
using UnityEngine;
using Newtonsoft.Json;
using XLua;
[Hotfix]
public class EnterCampaignRet {
  public long soldier;
  public Record_Battle battleMap;
}
[Hotfix]
public class EnterCampaignHandler : class_HttpRequestHandler_hx {
  public override string subAddress { get { return "enter_stage"; } }

  public delegate void EnterCampaignHandlerDelegate(int statusCode);
  EnterCampaignHandlerDelegate del;
  public EnterCampaignHandler(EnterCampaignHandlerDelegate _del = null) {
    del = _del;
  }
  public override void func_Handle_hx(int statusCode, string jsonStr) {
    if (statusCode == (int)SERVER_RET.RET_OK) {
      EnterCampaignRet ret = JsonConvert.DeserializeObject<EnterCampaignRet>(jsonStr);
      if (ret != null) {
        RecordManager.Inst.playerRecord.battleMap = ret.battleMap;
        RecordManager.Inst.playerRecord.soldier = ret.soldier;
        RecordManager.Inst.func_UpdateRecord_hx();
      }
    }
    // The callback gets the raw status code on every path, including OK replies that parsed to
    // null and changed nothing.
    if (del != null)
      del(statusCode);
  }
  public override void FakeHandle() {
    Debug.Log("EnterCampaign complete! (fake");
    if (del != null)
      del((int)SERVER_RET.RET_OK);
  }
}
