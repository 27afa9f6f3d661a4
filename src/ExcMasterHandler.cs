/*
 * Sends a master exchange for resources or for experience as a JSON body holding the MasterModule
 * name. On RET_OK with a parsed reply, it overwrites resources, props and the master map. It then
 * stamps the map with the simulated server time, raises one achievement counter and updates the
 * record. The callback learns only the status check.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using XLua;

[Hotfix]
public class ExcMasterHandler : class_HttpRequestHandler_hx {
  /// <summary>
  /// ToString sends the member names as the module string.
  /// </summary>
  public enum MasterModule {
    resource,
    exp,
  }

  public override string subAddress { get { return "exc_master"; } }

  public delegate void HandlerDelegate(bool success);
  HandlerDelegate del;

  [Serializable]
  class PostBody {
    public string module;
  }

  [Serializable]
  [Hotfix]
  public class RetBody {
    public Dictionary<string, long> resource;
    public Dictionary<string, int> props;
    public Record_Master record;
  }
  public ExcMasterHandler(MasterModule module, HandlerDelegate _del = null) {
    PostBody postBody = new PostBody() {
      module = module.ToString()
    };
    string postStr = JsonConvert.SerializeObject(postBody);
    request.RawData = System.Text.Encoding.Default.GetBytes(postStr);

    del = _del;
  }

  public override void func_Handle_hx(int statusCode, string jsonStr) {
    // A success reply is applied: resources, props and master data are all overwritten from it.
    RetBody ret = JsonConvert.DeserializeObject<RetBody>(jsonStr);
    if (statusCode == (int)SERVER_RET.RET_OK && ret != null) {
      RecordManager.Inst.func_SetRes_hx(ret.resource);
      RecordManager.Inst.func_SetProps_hx(ret.props);
      RecordManager.Inst.playerRecord.masterMap = ret.record;
      RecordManager.Inst.playerRecord.masterMap.lastUpdateTime = NetConfigManager.Inst.SimServerTime;
      // The counter's index comes from the task index table. The bounds check skips the increment
      // when the record holds too few counters: with index 3 and four counters, SnCountData[3]
      // goes up by one; with three counters, nothing changes.
      int taskIndex = ConfigManager.Inst.config_TaskIdxTable.FindIndex(TaskType.Achievement, 4);
      if (taskIndex < RecordManager.rec.taskMap.SnCountData.Count) {
        RecordManager.rec.taskMap.SnCountData[taskIndex]++;
      }
      RecordManager.Inst.func_UpdateRecord_hx();

    }
    if (del != null)
      del(statusCode == (int)SERVER_RET.RET_OK);
  }


  public override void FakeHandle() {
    if (del != null)
      del(true);
  }

}
