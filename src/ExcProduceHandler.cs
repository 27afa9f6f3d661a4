/*
 * Sends a production action named by a ProduceType to the logic server and applies the reply to
 * playerRecord.produceMap. The request body is kept in postBody so that RetBody.func_Set_hx can
 * branch on the module when the reply comes back. Each produce record present in the reply
 * replaces the local one and is stamped with the simulated server time. Onekey and soldiers then
 * get extra handling, resources are applied and the record is updated, and only then does the
 * callback receive the status and body.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System;
using XLua;

[Hotfix]
public class ExcProduceHandler : class_HttpRequestHandler_hx
{

    public override ServerType serverType { get { return ServerType.LogicServer; } }
    public override string subAddress { get { return "exc_produce"; } }

    public delegate void Delegate(int statusCode, RetBody retBody);
    Delegate del;

    [Serializable]
    [Hotfix]
    public class RequestBody
    {
        public string module;
    }
    RequestBody postBody;

    [Serializable]
    [Hotfix]
    public class RetBody
    {
        [Hotfix]
        public class Extension
        {
            public string module;
            public int food;
            public int add;
        }

        /// <summary>
        /// Keeps the value 1 when the reply leaves this field out.
        /// </summary>
        public int LuckReward = 1;
        public Dictionary<string, long> add;
        public Dictionary<string, long> resource;
        public Record_Produce business;
        public Record_Produce agriculture;
        public Record_Produce soldiers;
        public Extension extension;

        public void func_Set_hx(RequestBody _postBody)
        {
            if (business != null)
            {
                RecordManager.Inst.playerRecord.produceMap.business = business;
                RecordManager.Inst.playerRecord.produceMap.business.lastUpdateTime = NetConfigManager.Inst.SimServerTime;
            }
            if (agriculture != null)
            {
                RecordManager.Inst.playerRecord.produceMap.agriculture = agriculture;
                RecordManager.Inst.playerRecord.produceMap.agriculture.lastUpdateTime = NetConfigManager.Inst.SimServerTime;
            }
            if (soldiers != null)
            {
                RecordManager.Inst.playerRecord.produceMap.soldiers = soldiers;
                RecordManager.Inst.playerRecord.produceMap.soldiers.lastUpdateTime = NetConfigManager.Inst.SimServerTime;
            }
            // This comparison works because the constructor stored type.ToString(), the same text
            // that is produced here.
            if (_postBody.module == ProduceType.onekey.ToString())
            {
                RecordManager.Inst.playerRecord.produceMap.OneKey();
            }
            else if (_postBody.module == ProduceType.soldiers.ToString())
            {
                // A soldiers action subtracts extension.add from food, so a soldiers reply must
                // include extension. For example, food 500 with add 120 leaves 380.
                RecordManager.rec.food -= extension.add;
            }
            // Resources are applied after the food deduction and before func_UpdateRecord_hx.
            if (resource != null)
            {
                RecordManager.Inst.func_SetRes_hx(resource);
            }
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    public ExcProduceHandler(ProduceType type, Delegate _del = null) {
        postBody = new RequestBody();
        postBody.module = type.ToString();
        string postStr = JsonConvert.SerializeObject(postBody);
        request.RawData = System.Text.Encoding.Default.GetBytes(postStr);

        del = _del;
    }

    public override void func_Handle_hx(int statusCode, string jsonStr) {
        if (statusCode == (int)SERVER_RET.RET_OK) {
            RetBody ret = JsonConvert.DeserializeObject<RetBody>(jsonStr);
            ret.func_Set_hx(postBody);
            del(statusCode, ret);
        }
        else
            del(statusCode, null);
    }
    public override void FakeHandle() {

    }
}
