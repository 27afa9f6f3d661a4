using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using XLua;

/// <summary>
/// Task requests go to "task". enter fetches the statistics of one task type; reward claims an
/// achievement group's next reward. The task statistics in the reply replace those in
/// rec.taskMap before the callback.
/// </summary>
[Hotfix]
public class TaskHandler : class_HttpRequestHandler_hx
{
    public enum Module
    {
        enter,
        reward,
    }

    public delegate void Delegate(bool success, object retBody);

    public override string subAddress
    {
        get
        {
            return "task";
        }
    }

    Delegate del;
    PostBody postBody;

    /// <summary>
    /// _taskType is a TaskType value; _id is the task id, or for an achievement reward its
    /// statistics type.
    /// </summary>
    public TaskHandler(Module _module, int _taskType, int _id, string _key, Delegate _del = null)
    {
        postBody = new PostBody();
        postBody.module = _module.ToString();
        postBody.extension.task_type = _taskType;
        postBody.extension.id = _id;
        postBody.extension.key = _key;
        string str = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.UTF8.GetBytes(str);

        del = _del;
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)SERVER_RET.RET_OK)
        {
            RetBody retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
            if (retBody != null)
            {
                retBody.func_Set_hx();
                RecordManager.Inst.func_UpdateRecord_hx();
                RecordManager.Inst.func_UpdateTaskRecord_hx();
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

        [Serializable]
        [Hotfix]
        public class Extension
        {
            public int task_type;
            public int id;
            public string key;
        }
    }

    /// <summary>
    /// Each statistics list is replaced only when the reply carries it (enter brings those of its
    /// task type, reward the claimed counts). resource and props are the player's new totals
    /// after a reward.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody
    {
        public class_Record_TaskMap_hx.class_DayCountMap_hx DayCountMap;
        public List<long> ManTaskData;
        public List<int> SnCountData;
        public List<int> SnCountReward;
        public Dictionary<string, long> resource;
        public Dictionary<string, int> props;

        public void func_Set_hx()
        {
            class_Record_TaskMap_hx taskMap = RecordManager.rec.taskMap;
            if (DayCountMap != null)
            {
                taskMap.DayCountMap = DayCountMap;
            }
            if (ManTaskData != null)
            {
                taskMap.ManTaskData = ManTaskData;
            }
            if (SnCountData != null)
            {
                taskMap.SnCountData = SnCountData;
            }
            if (SnCountReward != null)
            {
                taskMap.SnCountReward = SnCountReward;
            }
            if (resource != null)
            {
                RecordManager.Inst.func_SetRes_hx(resource);
            }
            if (props != null)
            {
                RecordManager.Inst.func_SetProps_hx(props);
            }
        }
    }
}
