using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using XLua;

/// <summary>
/// Feast requests go to "party". Each reply carries the parts of rec.PartyMap that its action
/// changed (find and report bring a feast or the report of an ended one); they are written into
/// the record, and onRecordChange fired, before the callback.
/// </summary>
[Hotfix]
public class PartyHandler : class_HttpRequestHandler_hx
{
    /// <summary>
    /// Members are the wire names; "_join" goes out as "join".
    /// </summary>
    public enum Module
    {
        enter,
        _join,
        buy,
        Rstore,
        find,
        create,
        report,
    }

    public delegate void Delegate(bool success, object retBody);

    public override string subAddress
    {
        get
        {
            return "party";
        }
    }

    Delegate del;
    Module module;
    PostBody postBody;

    public PartyHandler(Module _module, PostBody.Extension _extension, Delegate _del = null)
    {
        module = _module;
        postBody = new PostBody();
        postBody.module = _module.ToString().TrimStart('_');
        if (_extension != null)
        {
            postBody.extension = _extension;
        }
        string str = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.UTF8.GetBytes(str);

        del = _del;
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)SERVER_RET.RET_OK)
        {
            object retBody = null;
            if (module == Module.enter)
            {
                RetBody_Enter enter = JsonConvert.DeserializeObject<RetBody_Enter>(jsonStr);
                if (enter != null)
                {
                    enter.func_Set_hx();
                }
                retBody = enter;
            }
            else if (module == Module._join)
            {
                RetBody_Join join = JsonConvert.DeserializeObject<RetBody_Join>(jsonStr);
                if (join != null)
                {
                    join.func_Set_hx();
                }
                retBody = join;
            }
            else if (module == Module.buy)
            {
                RetBody_Buy buy = JsonConvert.DeserializeObject<RetBody_Buy>(jsonStr);
                if (buy != null)
                {
                    buy.func_Set_hx(postBody);
                }
                retBody = buy;
            }
            else if (module == Module.Rstore)
            {
                RetBody_Rstore storeRefresh = JsonConvert.DeserializeObject<RetBody_Rstore>(jsonStr);
                if (storeRefresh != null)
                {
                    storeRefresh.func_Set_hx();
                }
                retBody = storeRefresh;
            }
            else if (module == Module.find || module == Module.create)
            {
                RetBody_Open feast = JsonConvert.DeserializeObject<RetBody_Open>(jsonStr);
                if (feast != null && feast.open != null)
                {
                    feast.func_Set_hx(module);
                    retBody = feast;
                }
            }
            else if (module == Module.report)
            {
                retBody = JsonConvert.DeserializeObject<class_Record_PartyEnd_hx>(jsonStr);
            }

            if (retBody != null)
            {
                RecordManager.Inst.func_UpdateRecord_hx();
                del(true, retBody);
                return;
            }
        }
        del(false, null);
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
        public Extension extension = new Extension();

        /// <summary>
        /// user_id is the feast's host, key the gift item id and index the seat (join), the
        /// store slot (buy) or the feast size (create).
        /// </summary>
        [Serializable]
        [Hotfix]
        public class Extension
        {
            public string user_id = string.Empty;
            public string key = string.Empty;
            public int index;
        }
    }

    /// <summary>
    /// The whole feast record (visitors, times, store, points, refreshes, own feasts).
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody_Enter
    {
        public class_Record_PartyMap_hx PartyMap;

        public void func_Set_hx()
        {
            if (PartyMap != null)
            {
                RecordManager.rec.PartyMap = PartyMap;
            }
        }
    }

    /// <summary>
    /// Taking a seat: record.open is the feast as it now stands, host_info the host's look,
    /// reward the gift item received and add the feast points won. record.times is the player's
    /// joins left today; props are the new item totals (the gift spent, the reward gained).
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody_Join
    {
        [Serializable]
        [Hotfix]
        public class Record
        {
            [Serializable]
            [Hotfix]
            public class HostInfo
            {
                public string iconId;
                public int guanzhiLevel;
                public string Clothes;
            }

            public class_Record_PartyInst_hx open;
            public HostInfo host_info;
            public int times;
            public int integral;
        }

        public Record record;
        public string reward;
        public int add;
        public Dictionary<string, int> props;
        public Dictionary<string, long> resource;

        public void func_Set_hx()
        {
            if (record != null)
            {
                RecordManager.rec.PartyMap.times = record.times;
                RecordManager.rec.PartyMap.integral = record.integral;
            }
            if (props != null)
            {
                RecordManager.Inst.func_SetProps_hx(props);
            }
            if (resource != null)
            {
                RecordManager.Inst.func_SetRes_hx(resource);
            }
        }
    }

    /// <summary>
    /// A feast found by its host (find) or just held by the player (create, which adds it to the
    /// player's own feasts): open is the feast as it stands, resource the totals after paying.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody_Open
    {
        public class_Record_PartyInst_hx open;
        public Dictionary<string, long> resource;

        public void func_Set_hx(Module _module)
        {
            if (_module == Module.create)
            {
                RecordManager.rec.PartyMap.myparty.Add(open);
            }
            if (resource != null)
            {
                RecordManager.Inst.func_SetRes_hx(resource);
            }
        }
    }

    /// <summary>
    /// Buying from the points store: integral is the points left, props the new item totals. The
    /// bought slot (the request's index) is marked sold.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody_Buy
    {
        public int integral;
        public Dictionary<string, int> props;

        public void func_Set_hx(PostBody _postBody)
        {
            RecordManager.rec.PartyMap.integral = integral;
            RecordManager.rec.PartyMap.store[_postBody.extension.index].status = 1;
            if (props != null)
            {
                RecordManager.Inst.func_SetProps_hx(props);
            }
        }
    }

    /// <summary>
    /// A paid store refresh: the new slots, refreshes used, the refresh time and the gold left.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody_Rstore
    {
        public List<class_Record_PartyMap_hx.class_StoreItem_hx> store;
        public int rtimes;
        public long refresh;
        public Dictionary<string, long> resource;

        public void func_Set_hx()
        {
            if (store != null)
            {
                RecordManager.rec.PartyMap.store = store;
            }
            RecordManager.rec.PartyMap.rtimes = rtimes;
            RecordManager.rec.PartyMap.refresh = refresh;
            if (resource != null)
            {
                RecordManager.Inst.func_SetRes_hx(resource);
            }
        }
    }
}
