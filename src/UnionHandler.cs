using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using XLua;

/// <summary>
/// Every alliance request goes to "union"; the module picks the action and each caller passes the
/// matching Extension_* (or null for none). Replies that change the player's own alliance state
/// are written into the records before the callback runs.
/// </summary>
[Hotfix]
public class UnionHandler : class_HttpRequestHandler_hx
{
    /// <summary>
    /// Members are the wire names; a leading underscore only keeps C# keywords apart ("_base" goes
    /// out as "base").
    /// </summary>
    public enum Module
    {
        enter,
        _base,
        detailed,
        CAdminList,
        kicked,
        group,
        name,
        pw,
        create,
        update,
        random,
        open,
        join,
        dealApply,
        delete,
        exit,
        rank,
        store,
        storeup,
        build,
    }

    public delegate void Delegate(bool success, object retBody);

    public override string subAddress
    {
        get
        {
            return "union";
        }
    }

    Delegate del;
    Module module;
    Extension_Base extension;
    PostBody postBody;

    /// <summary>
    /// A null extension goes out as an empty object.
    /// </summary>
    public UnionHandler(Module _module, Extension_Base _extension, Delegate _del = null)
    {
        module = _module;
        extension = _extension != null ? _extension : new Extension_Base();

        postBody = new PostBody();
        postBody.module = _module.ToString().TrimStart('_');
        postBody.extension = extension;
        string str = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.UTF8.GetBytes(str);

        del = _del;
    }

    /// <summary>
    /// Every failure reaches the callback with a RetBody_UnionMsg: the code from the reply body,
    /// or the status itself when the body has none (UnionRootVC parses it as a SERVER_RET).
    /// Replies that are handed on as data must parse; an empty reply of any other module means
    /// nothing changed besides what the request itself did.
    /// </summary>
    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode != (int)SERVER_RET.RET_OK)
        {
            RetBody_UnionMsg msg = null;
            if (!string.IsNullOrEmpty(jsonStr))
            {
                msg = JsonConvert.DeserializeObject<RetBody_UnionMsg>(jsonStr);
            }
            func_Fail_hx(msg, statusCode);
            return;
        }

        object retBody = null;
        switch (module)
        {
            case Module._base:
                retBody = JsonConvert.DeserializeObject<class_Record_UnionBase_hx>(jsonStr);
                break;
            case Module.detailed:
                List<class_Record_UnionMember_Detail_hx> members = JsonConvert.DeserializeObject<List<class_Record_UnionMember_Detail_hx>>(jsonStr);
                if (members != null)
                {
                    RecordManager.Inst.unionMemberDetailData = members;
                    RecordManager.Inst.func_UpdateUnionRecord_hx();
                }
                retBody = members;
                break;
            case Module.CAdminList:
                retBody = JsonConvert.DeserializeObject<Dictionary<string, RetBody_CAdminListEntry>>(jsonStr);
                break;
            case Module.rank:
                retBody = JsonConvert.DeserializeObject<RetBody_Rank>(jsonStr);
                break;
            case Module.storeup:
                retBody = JsonConvert.DeserializeObject<RetBody_StoreUp>(jsonStr);
                break;
            case Module.enter:
                RetBody_Enter enter = JsonConvert.DeserializeObject<RetBody_Enter>(jsonStr);
                if (enter == null)
                {
                    enter = new RetBody_Enter();
                }
                enter.func_Set_hx();
                retBody = enter;
                break;
            default:
                RetBody_Record record = JsonConvert.DeserializeObject<RetBody_Record>(jsonStr);
                if (record == null)
                {
                    record = new RetBody_Record();
                }
                record.func_Set_hx();
                func_ApplyRequest_hx();
                retBody = record;
                break;
        }

        if (retBody == null)
        {
            func_Fail_hx(null, statusCode);
            return;
        }
        del(true, retBody);
    }

    void func_Fail_hx(RetBody_UnionMsg msg, int statusCode)
    {
        if (msg == null || string.IsNullOrEmpty(msg.code))
        {
            msg = new RetBody_UnionMsg();
            msg.code = statusCode.ToString();
        }
        del(false, msg);
    }

    /// <summary>
    /// Local effects of modules whose replies carry nothing new: the cached member list and base
    /// data are brought in line with what the request asked for.
    /// </summary>
    void func_ApplyRequest_hx()
    {
        if (module == Module.kicked)
        {
            Extension_UserId ext = (Extension_UserId)extension;
            if (RecordManager.Inst.unionMemberDetailData != null)
            {
                RecordManager.Inst.unionMemberDetailData.RemoveAll(m => m.uid == ext.user_id);
            }
            RecordManager.Inst.func_UpdateUnionRecord_hx();
        }
        else if (module == Module.group)
        {
            Extension_Group ext = (Extension_Group)extension;
            class_Record_UnionMember_Detail_hx member = RecordManager.Inst.func_FindUnionMemberDetailData_hx(ext.user_id);
            if (member != null)
            {
                member.group = ext.auth;
            }
            RecordManager.Inst.func_UpdateUnionRecord_hx();
        }
        else if (module == Module.pw)
        {
            // ModUnionInfoVC sends the cached password back with every update.
            Extension_PW ext = (Extension_PW)extension;
            if (RecordManager.Inst.unionBaseData != null)
            {
                RecordManager.Inst.unionBaseData.pw = ext.pw;
            }
        }
        else if (module == Module.update)
        {
            Extension_CreateUnion ext = (Extension_CreateUnion)extension;
            if (RecordManager.Inst.unionBaseData != null)
            {
                RecordManager.Inst.unionBaseData.wx = ext.wx;
                RecordManager.Inst.unionBaseData.qq = ext.qq;
                RecordManager.Inst.unionBaseData.notify = ext.notify;
                RecordManager.Inst.unionBaseData.xuanyan = ext.dec;
                RecordManager.Inst.func_UpdateUnionRecord_hx();
            }
        }
    }

    public override void FakeHandle()
    {
        del(true, null);
    }

    [Serializable]
    [Hotfix]
    public class PostBody
    {
        public string module;
        public Extension_Base extension;
    }

    #region Extensions
    /// <summary>
    /// Base of the request extensions; sent as it is ({}) for modules that need no parameters.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class Extension_Base
    {
    }

    [Serializable]
    [Hotfix]
    public class Extension_UnionId : Extension_Base
    {
        public int unionId;
    }

    [Serializable]
    [Hotfix]
    public class Extension_UserId : Extension_Base
    {
        public string user_id;
    }

    [Serializable]
    [Hotfix]
    public class Extension_PW : Extension_Base
    {
        public string pw;
        public bool check;
    }

    [Serializable]
    [Hotfix]
    public class Extension_CreateUnion : Extension_Base
    {
        public string name;
        public string wx;
        public string qq;
        public string pw;
        public string dec;
        public string notify;
        public int show;
    }

    [Serializable]
    [Hotfix]
    public class Extension_Name : Extension_Base
    {
        public string name;
    }

    [Serializable]
    [Hotfix]
    public class Extension_DealApply : Extension_Base
    {
        public string user_id;
        public int exc_mode;
    }

    [Serializable]
    [Hotfix]
    public class Extension_StoreId : Extension_Base
    {
        public string store_id;
    }

    [Serializable]
    [Hotfix]
    public class Extension_BuildId : Extension_Base
    {
        public string build_id;
    }

    [Serializable]
    [Hotfix]
    public class Extension_OpenBoss : Extension_Base
    {
        public string bossId;
        public string exc;
    }

    [Serializable]
    [Hotfix]
    public class Extension_Group : Extension_Base
    {
        public string user_id;
        public int auth;
    }
    #endregion

    #region RetBody
    /// <summary>
    /// Alliance state a reply may carry; each part is applied only when present. LMMap is the
    /// player's own alliance record, bossMap the alliance bosses, resource and props the player's
    /// new totals after a purchase or an opening paid in gold.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody_Record
    {
        public class_Record_Union_hx LMMap;
        public Dictionary<string, class_Record_UnionBossMapEntry_hx> bossMap;
        public Dictionary<string, long> resource;
        public Dictionary<string, int> props;

        public void func_Set_hx()
        {
            if (LMMap != null)
            {
                RecordManager.rec.LMMap = LMMap;
            }
            if (resource != null)
            {
                RecordManager.Inst.func_SetRes_hx(resource);
            }
            if (props != null)
            {
                RecordManager.Inst.func_SetProps_hx(props);
            }
            RecordManager.Inst.func_UpdateRecord_hx();

            if (bossMap != null)
            {
                RecordManager.Inst.unionBossMap = bossMap;
            }
            // The store buys and contribution in LMMap are watched through the union event too.
            if (LMMap != null || bossMap != null)
            {
                RecordManager.Inst.func_UpdateUnionRecord_hx();
            }
        }
    }

    [Serializable]
    [Hotfix]
    public class RetBody_Enter : RetBody_Record
    {
        [Serializable]
        [Hotfix]
        public class Extension
        {
            public List<class_Record_UnionLogEntry_hx> Log;
        }

        public Extension extension;
    }

    /// <summary>
    /// Failure body; code is a SERVER_RET name or number.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody_UnionMsg
    {
        public string code;
    }

    /// <summary>
    /// One change-admin candidate; the dictionary key (the member's uid) is what the list uses.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody_CAdminListEntry
    {
    }

    [Serializable]
    [Hotfix]
    public class RetBody_Rank
    {
        /// <summary>
        /// rank is 0-based; id is the alliance id as a string.
        /// </summary>
        [Serializable]
        [Hotfix]
        public class RankEntry
        {
            public string id;
            public int rank;
            public string name;
            public int level;
            public string adminName;
            public long power;
            public int member;
            public int up;
        }

        public RankEntry[] rank;
    }

    /// <summary>
    /// store maps a store item id to the number of times it may be bought.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody_StoreUp
    {
        public Dictionary<string, int> store;
    }
    #endregion
}
