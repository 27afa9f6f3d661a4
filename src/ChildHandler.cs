/*
 * Sends one of eight child actions to the "child" endpoint and writes the reply into the player
 * record. The constructor serializes the module name, a child id and a name into a UTF-8 JSON
 * body. It keeps the module so that func_Handle_hx can pick the matching RetBody type when the
 * reply arrives. Each RetBody class copies its part of the reply into the record,
 * func_UpdateRecord_hx runs, and then the optional callback receives the parsed body. Renamed and
 * exam replies are matched to a child through the child id kept in postBody.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using XLua;

[Hotfix]
public class ChildHandler : class_HttpRequestHandler_hx
{
    public override string subAddress { get { return "child"; } }


    Delegate del;
    /// <summary>
    /// Callers get the parsed reply as object and must cast it to the RetBody type for the module
    /// they asked for, for example RetBody_exam for Module.exam.
    /// </summary>
    public delegate void Delegate(bool success, object retBody);
    /// <summary>
    /// ToString sends the member names as the module string, so renaming a member changes what goes
    /// to the server.
    /// </summary>
    public enum Module
    {
        refresh,
        renamed,
        bringup,
        restore,
        exam,
        onekey,
        restoreAll,
        create,
    }
    /// <summary>
    /// The reply handler reads this field to choose the RetBody type; postBody is kept for the
    /// child id that some replies need.
    /// </summary>
    Module module;
    PostBody postBody;

    public ChildHandler(Module _module, Delegate _del = null, string _childId = "", string _name = "")
    {
        module = _module;
        postBody = new PostBody();

        // With the default arguments, both extension fields are sent as empty strings: refresh
        // produces {"module":"refresh","extension":{"child_id":"","name":""}}.
        postBody.module = _module.ToString();
        postBody.extension.name = _name;
        postBody.extension.child_id = _childId;
        string str = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.UTF8.GetBytes(str);

        del = _del;
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)SERVER_RET.RET_OK)
        {
            // Each branch parses its own RetBody type, applies it and updates the record before
            // calling back, so the callback sees the new state. A null parse result is not
            // applied.
            if (module == Module.refresh)
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_refresh>(jsonStr);
                if (retBody != null)
                {
                    retBody.func_Set_hx();
                    RecordManager.Inst.func_UpdateRecord_hx();
                    if (del != null)
                        del(true, retBody);
                }
            }
            else if (module == Module.renamed)
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_renamed>(jsonStr);
                if (retBody != null)
                {
                    // The renamed reply carries only the new name, so the child is found by the id
                    // sent in the request.
                    retBody.func_Set_hx(postBody);
                    RecordManager.Inst.func_UpdateRecord_hx();
                    if (del != null)
                        del(true, retBody);
                }
            }
            else if (module == Module.bringup)
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_bringup>(jsonStr);
                if (retBody != null)
                {
                    retBody.func_Set_hx(postBody);
                    RecordManager.Inst.func_UpdateRecord_hx();
                    if (del != null)
                        del(true, retBody);
                }
            }
            else if (module == Module.create)
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_create>(jsonStr);
                if (retBody != null)
                {
                    retBody.func_Set_hx();
                    RecordManager.Inst.func_UpdateRecord_hx();
                    if (del != null)
                        del(true, retBody);
                }
            }
            else if (module == Module.restore)
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_restore>(jsonStr);
                if (retBody != null)
                {
                    retBody.func_Set_hx();
                    RecordManager.Inst.func_UpdateRecord_hx();
                    if (del != null)
                        del(true, retBody);
                }
            }
            else if (module == Module.restoreAll)
            {
                // There is no func_UpdateRecord_hx call after restoreAll or onekey here, because
                // their own Set methods already make that call.
                var retBody = JsonConvert.DeserializeObject<RetBody_restoreAll>(jsonStr);
                if (retBody != null)
                {
                    retBody.Set();
                    if (del != null)
                        del(true, retBody);
                }
            }
            else if (module == Module.onekey)
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_onekey>(jsonStr);
                if (retBody != null)
                {
                    retBody.func_Set_hx();
                    if (del != null)
                        del(true, retBody);
                }
            }
            else if (module == Module.exam)
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_exam>(jsonStr);
                if (retBody != null)
                {
                    retBody.Set(postBody);
                    RecordManager.Inst.func_UpdateRecord_hx();
                    if (del != null)
                        del(true, retBody);
                }
            }
        }
        else
        {
            // Any status other than OK reports failure with no body, whatever the module.
            if (del != null)
                del(false, null);
        }
    }

    /// <summary>
    /// The offline path reports success with a null body, so callbacks must handle a null retBody.
    /// </summary>
    public override void FakeHandle()
    {
        if (del != null)
            del(true, null);
    }

    [Serializable]
    [Hotfix]
    public class PostBody
    {
        public string module;

        [Serializable]
        [Hotfix]
        public class Extension
        {
            public string child_id;
            public string name;
        }
        /// <summary>
        /// The extension is created along with the body, so the constructor can fill child_id and
        /// name directly.
        /// </summary>
        public Extension extension = new Extension();
    }

    [Serializable]
    [Hotfix]
    public class RetBody_refresh
    {
        [Serializable]
        [Hotfix]
        public class Record
        {
            public System.Collections.Generic.Dictionary<string, class_Record_Child_hx> chidrenMap;
            public Record_ChildSeatMap chidrenSeatMap;
        }
        public Record record;

        public void func_Set_hx()
        {
            // Refresh replaces both child maps as a whole instead of merging them. It then stamps
            // the new seat map with the simulated server time at which the reply was applied.
            RecordManager.rec.chidrenMap = record.chidrenMap;
            RecordManager.rec.chidrenSeatMap = record.chidrenSeatMap;
            RecordManager.rec.chidrenSeatMap.lastUpdateTime = NetConfigManager.Inst.SimServerTime;
        }
    }


    [Serializable]
    [Hotfix]
    public class RetBody_renamed
    {
        public string name;

        public void func_Set_hx(PostBody _postBody)
        {
            // If the child is not found (null), the record stays unchanged and no error is raised.
            var child = RecordManager.Inst.func_FindChild_hx(_postBody.extension.child_id);
            if (child != null)
            {
                child.name = name;
            }
        }
    }

    [Serializable]
    [Hotfix]
    public class RetBody_onekey
    {
        [Serializable]
        [Hotfix]
        public class Record
        {
            public Record_ChildSeatMap chidrenSeatMap;
            public System.Collections.Generic.Dictionary<string, class_Record_Child_hx> chidrenMap;
        }
        public System.Collections.Generic.Dictionary<string, int> LuckReward;
        public Record record;
        public System.Collections.Generic.Dictionary<string, long> property;

        public void func_Set_hx()
        {
            // Each part of the reply is optional. A missing record keeps both child maps and
            // missing property leaves player values alone, but func_UpdateRecord_hx runs either
            // way.
            if (record != null)
            {
                RecordManager.rec.chidrenSeatMap = record.chidrenSeatMap;
                RecordManager.rec.chidrenSeatMap.lastUpdateTime = NetConfigManager.Inst.SimServerTime;
                RecordManager.rec.chidrenMap = record.chidrenMap;
            }

            if (property != null)
            {
                RecordManager.Inst.func_SetPlayerRec_hx(property);
            }

            RecordManager.Inst.func_UpdateRecord_hx();

        }
    }


    [Serializable]
    [Hotfix]
    public class RetBody_bringup
    {
        [Serializable]
        [Hotfix]
        public class Record
        {
            public System.Collections.Generic.Dictionary<string, Record_ChildSeatMap.Record_ChildSeat> map;
            public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, long>> property;
        }

        /// <summary>
        /// Keeps the value 1 when the reply leaves this field out.
        /// </summary>
        public int LuckReward = 1;
        public Record record;
        public System.Collections.Generic.Dictionary<string, long> property;


        public void func_Set_hx(PostBody _postBody)
        {
            if (record != null)
            {
                if (record.map != null)
                {
                    // Only the seats named in the reply are replaced, by key, and each replaced
                    // seat gets its own lastUpdateTime. For example, a reply with seats "1" and
                    // "3" replaces those two and leaves seat "2" as it was.
                    foreach (var item in record.map)
                    {
                        RecordManager.rec.chidrenSeatMap.map[item.Key] = item.Value;
                        RecordManager.rec.chidrenSeatMap.map[item.Key].lastUpdateTime = NetConfigManager.Inst.SimServerTime;
                    }
                }
                if (record.property != null)
                {
                    // record.property is keyed by child id. Each entry's field-to-value map is
                    // passed to SetRecFeild together with that child's record from chidrenMap.
                    foreach (var item in record.property)
                    {
                        RecordManager.Inst.SetRecFeild(RecordManager.rec.chidrenMap[item.Key], item.Value);
                    }
                }
            }
            if (property != null)
            {
                RecordManager.Inst.func_SetPlayerRec_hx(property);
            }
        }
    }

    [Serializable]
    [Hotfix]
    public class RetBody_create
    {
        [Hotfix]
        public class Record
        {
            public int sn;
            public long gold;
        }
        public Record record;

        public void func_Set_hx()
        {
            if (record != null)
            {
                // A create reply supplies only the seat counter sn and the gold total; no child
                // entries are added here.
                RecordManager.rec.chidrenSeatMap.sn = record.sn;
                RecordManager.rec.gold = record.gold;
            }
        }
    }

    [Serializable]
    [Hotfix]
    public class RetBody_restore
    {
        public System.Collections.Generic.Dictionary<string, Record_ChildSeatMap.Record_ChildSeat> map;
        public System.Collections.Generic.Dictionary<string, int> props;

        public void func_Set_hx()
        {
            // Works like bringup: seats in the reply replace their keys and are stamped. Props,
            // when present, are passed whole to func_SetProps_hx.
            if (map != null)
            {
                foreach (var item in map)
                {
                    RecordManager.rec.chidrenSeatMap.map[item.Key] = item.Value;
                    RecordManager.rec.chidrenSeatMap.map[item.Key].lastUpdateTime = NetConfigManager.Inst.SimServerTime;
                }
            }

            if (props != null)
            {
                RecordManager.Inst.func_SetProps_hx(props);
            }
        }
    }

    [Serializable]
    [Hotfix]
    public class RetBody_restoreAll
    {
        [Hotfix]
        public class Record
        {
            public Record_ChildSeatMap chidrenSeatMap;
        }
        public Record record;
        public System.Collections.Generic.List<string> child;

        public void Set()
        {
            // The seat map is replaced as a whole, so the reply must contain both record and
            // child.
            RecordManager.rec.chidrenSeatMap = record.chidrenSeatMap;
            RecordManager.rec.chidrenSeatMap.lastUpdateTime = NetConfigManager.Inst.SimServerTime;

            // The reset item is named by the constant DF_CHIDREN_RESET_PROPS, and one item is
            // deducted for each restored child. For example, holding 5 with three ids in child
            // leaves 2.
            var propId = ConstantConfigManager.Inst.GetValue<string>("DF_CHIDREN_RESET_PROPS");
            int propNum = RecordManager.Inst.func_GetPropsNumber_hx(propId);
            propNum -= child.Count;
            RecordManager.Inst.func_SetProps_hx(propId, propNum);
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    [Serializable]
    [Hotfix]
    public class RetBody_exam
    {
        [Serializable]
        [Hotfix]
        public class Record
        {
            public Record_ChildSeatMap chidrenSeatMap;
            public Extension extension;

            [Serializable]
            [Hotfix]
            public class Extension
            {
                public string IDC;
                public int mode;
            }
        }
        public Record record;

        public void Set(PostBody postBody)
        {
            if (record != null)
            {
                // IDC and mode are written only when the reply has an extension and the child id
                // from the request is found. The seat map is replaced only when the reply contains
                // one.
                if (record.extension != null)
                {
                    var child = RecordManager.Inst.func_FindChild_hx(postBody.extension.child_id);
                    if (child != null)
                    {
                        child.IDC = record.extension.IDC;
                        // The reply's integer is cast straight to ChildMode, so its numbering must
                        // match the enum's.
                        child.childMode = (ChildMode)record.extension.mode;
                    }
                }
                if (record.chidrenSeatMap != null)
                    RecordManager.rec.chidrenSeatMap = record.chidrenSeatMap;
            }
        }
    }
}
