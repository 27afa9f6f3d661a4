/*
 * Sends one visit action (a Module value) to the "meet" endpoint and writes the reply into the
 * local player record. The constructor builds a PostBody holding the module name and an optional
 * extension, serializes it to JSON and stores the bytes as the request body. func_Handle_hx picks
 * a reply type by module, deserializes the JSON, calls that type's Set to write into
 * RecordManager, calls func_UpdateRecord_hx and then invokes the delegate. The copper, food and
 * luck replies also need the original PostBody, so it is kept as a field after the request is
 * built.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using XLua;

[Hotfix]
public class VisitHandler : class_HttpRequestHandler_hx
{
    /// <summary>
    /// Values are sent as text: ToString on a value gives the module string in the request, and
    /// RetBody_Relieve.Set matches those same strings, so renaming a value changes what is sent and
    /// matched.
    /// </summary>
    public enum Module
    {
        meet, onekey, restore, copper, food, luck, refresh
    }

    /// <summary>
    /// success is false only for a non-OK status; retBody is the deserialized reply object, or
    /// null.
    /// </summary>
    public delegate void Delegate(bool success, System.Object retBody);

    public override string subAddress
    {
        get
        {
            return "meet";
        }
    }

    /// <summary>
    /// Optional callback; it stays null when the caller passes none.
    /// </summary>
    Delegate del;
    private Module module;
    /// <summary>
    /// Kept after construction so the reply handler can see which module and extension were
    /// requested.
    /// </summary>
    private PostBody postBody = null;

    /// <summary>
    /// The body is serialized once, here, so later changes to postBody never reach the request;
    /// when _ext is null the default Extension from PostBody is sent.
    /// </summary>
    public VisitHandler(Module _module, Delegate _del = null, PostBody.Extension _ext = null)
    {
        this.module = _module;
        this.postBody = new PostBody();
        this.postBody.module = _module.ToString();
        if (_ext != null)
        {
            this.postBody.extension = _ext;
        }

        var reqJson = JsonConvert.SerializeObject(this.postBody);
        this.request.RawData = Encoding.Default.GetBytes(reqJson);
        this.del = _del;
    }

    /// <summary>
    /// Every Module value falls into one of four branches: refresh, restore, meet/onekey and
    /// copper/food/luck, each with its own reply type.
    /// </summary>
    override public void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)SERVER_RET.RET_OK)
        {
            if (this.module == Module.refresh)
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_refresh>(jsonStr);
                if (retBody != null)
                {
                    retBody.Set();
                    // Called after Set, so the callback runs against the already updated record.
                    RecordManager.Inst.func_UpdateRecord_hx();

                    del.Invoke(true, retBody);
                    return;
                }
            }
            else if (this.module == Module.restore)
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_restore>(jsonStr);
                if (retBody != null)
                {
                    retBody.Set();
                    RecordManager.Inst.func_UpdateRecord_hx();
                    del.Invoke(true, retBody);
                    return;
                }
            }
            else if (this.module == Module.meet || this.module == Module.onekey)
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_meet>(jsonStr);
                if (retBody != null)
                {
                    retBody.Set();
                    RecordManager.Inst.func_UpdateRecord_hx();
                    del.Invoke(true, retBody);
                    return;
                }
            }
            else if (this.module == Module.copper || this.module == Module.food || this.module == Module.luck)
            {
                // The reply does not say which resource was spent, so Set is given the PostBody to
                // read the module from.
                var retBody = JsonConvert.DeserializeObject<RetBody_Relieve>(jsonStr);
                if (retBody != null)
                {
                    retBody.Set(this.postBody);
                    RecordManager.Inst.func_UpdateRecord_hx();
                    del.Invoke(true, retBody);
                    return;
                }
            }
            // Reached only when an OK reply deserialized to null; it is still reported as success,
            // with no record change.
            del.Invoke(true, null);
            return;
        }

        // Any status other than RET_OK: failure with a null body, and the record is left
        // untouched.
        del.Invoke(false, null);
    }

    /// <summary>
    /// Reports success without changing the record.
    /// </summary>
    override public void FakeHandle()
    {
        del.Invoke(true, null);
    }

    [Serializable]
    [Hotfix]
    public class PostBody
    {
        public string module;
        /// <summary>
        /// Created with the body, so the JSON always carries an extension object even when the
        /// caller supplied none.
        /// </summary>
        public Extension extension = new Extension();

        [Hotfix]
        public class Extension
        {
            public int up;
            public string key = string.Empty;
        }
    }
    [Serializable]
    [Hotfix]
    public class RetBody_refresh
    {
        public Resource resource;

        [Hotfix]
        public class Resource
        {
            public class_Record_Visit_hx visitMap;
            public int cost;
        }

        /// <summary>
        /// Replaces the whole visitMap with the server copy and pushes the returned cost into the
        /// visit component.
        /// </summary>
        public void Set()
        { 
            RecordManager.rec.visitMap = resource.visitMap;
            CommonObjects.Inst.visit.Component.Cost = resource.cost;
        }
    }

    [Serializable]
    [Hotfix]
    public class RetBody_restore
    {
        public Record record;
        public Dictionary<string,int> props;

        [Hotfix]
        public class Record
        {
            public class_Record_Visit_hx visitMap;
        }
        public void Set()
        {
            // The server's visitMap replaces the local one outright; props are handed to
            // func_SetProps_hx.
            RecordManager.rec.visitMap = record.visitMap;
            RecordManager.Inst.func_SetProps_hx(this.props);
        }
    }
    [Serializable]
    [Hotfix]
    public class RetBody_meet
    {
        public Record record;
        public Add add;
        public Dictionary<string, long> resource;
        public Dictionary<string, class_Record_Wife_hx> unlock_wife;

        [Serializable]
        [Hotfix]
        public class Record
        {
            public class_Record_Visit_hx visitMap;
        }
        [Serializable]
        [Hotfix]
        public class Add
        {
            public Dictionary<string, long> record;
            public Dictionary<string, WifeAdd> wife = new Dictionary<string, WifeAdd>();

            [Serializable]
            [Hotfix]
            public class WifeAdd
            {
                public int meet;
                public int intimacy;
            }
        }

        /// <summary>
        /// Adds the meet and intimacy deltas to each companion that already exists locally; ids not
        /// found are skipped. For example, meet 3 with a WifeAdd.meet of 2 becomes 5. It then
        /// replaces visitMap, applies the resource totals and merges the unlocked companions.
        /// </summary>
        public void Set()
        {
            foreach(var keyValue in this.add.wife)
            {
                class_Record_Wife_hx wife = RecordManager.Inst.func_FindWife_hx(keyValue.Key);
                if (wife != null)
                {
                    wife.meet += keyValue.Value.meet;
                    wife.intimacy += keyValue.Value.intimacy;
                }
            }
            RecordManager.rec.visitMap = record.visitMap;
            RecordManager.Inst.func_SetRes_hx(resource);
            foreach (var keyValue in this.unlock_wife)
            {
                // The indexer adds a new companion or overwrites an existing one with the server
                // record.
                RecordManager.Inst.playerRecord.wifeMap[keyValue.Key] = keyValue.Value;
            }
        }
    }
    [Hotfix]
    [Serializable]
    public class RetBody_Relieve
    {
        public Record record;

        [Serializable]
        [Hotfix]
        public class Record
        {
            public int cost;
            public long gold;
            public int luck;
        }

        /// <summary>
        /// luck is always overwritten from the reply. Copper or food then drop by cost, so copper
        /// 500 with cost 120 becomes 380. The luck module uses up one free use from
        /// VipMap.meet.luck_less while any remain, and otherwise takes the gold total from the
        /// reply.
        /// </summary>
        public void Set(PostBody _postBody)
        {
            RecordManager.rec.visitMap.luck = this.record.luck;
            switch (_postBody.module)
            {
                case "copper":
                    RecordManager.rec.copper -= this.record.cost;
                    break;
                case "food":
                    RecordManager.rec.food -= this.record.cost;
                    break;
                case "luck":
                    if (RecordManager.rec.VipMap.meet.luck_less > 0)
                    {
                        RecordManager.rec.VipMap.meet.luck_less--;
                    }
                    else
                    {
                        // Gold is replaced by the server's total, not reduced by cost.
                        RecordManager.rec.gold = this.record.gold;
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
