using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using XLua;

/// <summary>
/// Activity requests go to "activity". enter brings the running activity and the run log of all
/// activities, group the run log of one item group (1 charge reward, 2 activities, 3 shop), and
/// rankinfo the ranking of one activity. The records are written before the callback.
/// </summary>
[Hotfix]
public class ActivityHandler : class_HttpRequestHandler_hx
{
    public enum Module
    {
        enter,
        group,
        rankinfo,
    }

    public delegate void Delegate(bool success, object retBody);

    public override string subAddress
    {
        get
        {
            return "activity";
        }
    }

    Delegate del;
    Module module;
    PostBody postBody;

    public ActivityHandler(Module _module, int _actType, int _actId, string _subType, int _itemGroupId, string _params, Delegate _del, string _exc)
    {
        module = _module;
        postBody = new PostBody();
        postBody.module = _module.ToString();
        postBody.extension.act_type = _actType;
        postBody.extension.act_id = _actId;
        postBody.extension.sub_type = _subType;
        postBody.extension.item_group_id = _itemGroupId;
        postBody.extension.@params = _params;
        postBody.extension.exc = _exc;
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
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                retBody = enter;
            }
            else if (module == Module.group)
            {
                RetBody_Group group = JsonConvert.DeserializeObject<RetBody_Group>(jsonStr);
                if (group != null)
                {
                    group.func_Set_hx();
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                retBody = group;
            }
            else if (module == Module.rankinfo)
            {
                retBody = JsonConvert.DeserializeObject<RankHandler.RetBody_Get>(jsonStr);
            }

            if (retBody != null)
            {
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

    /// <summary>
    /// params is the caller's parameter group (JSON text), e.g. the activity id for rankinfo.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class PostBody
    {
        public string module;
        public Extension extension = new Extension();

        [Serializable]
        [Hotfix]
        public class Extension
        {
            public int act_type;
            public int act_id;
            public string sub_type;
            public int item_group_id;
            public string @params;
            public string exc;
        }
    }

    /// <summary>
    /// activityMap is the running activity, list the run log by activity id and
    /// currentLoopDailyChargeReward the id of the current daily-charge loop.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody_Enter
    {
        public class_Record_ActivityMap_hx activityMap;
        public Dictionary<string, class_Record_ActivityDetail_hx> list;
        public string currentLoopDailyChargeReward;

        public void func_Set_hx()
        {
            if (activityMap != null)
            {
                RecordManager.rec.activityMap = activityMap;
            }
            if (list != null)
            {
                RecordManager.Inst.activityRunLog.list = list;
            }
            if (currentLoopDailyChargeReward != null)
            {
                RecordManager.Inst.currentLoopDailyChargeReward = currentLoopDailyChargeReward;
            }
        }

        /// <summary>
        /// The id of an activity that is finishing (its rank info is to be fetched), or an empty
        /// string when none is.
        /// </summary>
        public string GetEndingActivityId()
        {
            if (list != null)
            {
                foreach (var kv in list)
                {
                    if (kv.Value != null && kv.Value.status == (int)ActivityStatus.Finishing)
                    {
                        return kv.Key;
                    }
                }
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// The run log of the activities of one item group; merged into the run log by id.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody_Group
    {
        public Dictionary<string, class_Record_ActivityDetail_hx> list;

        public void func_Set_hx()
        {
            if (list != null)
            {
                foreach (var kv in list)
                {
                    RecordManager.Inst.activityRunLog.list[kv.Key] = kv.Value;
                }
            }
        }
    }
}
