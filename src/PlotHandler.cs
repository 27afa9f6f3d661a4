using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using XLua;

/// <summary>
/// Plot requests go to "plot": the module picks the part (enter, MGJ = the 蒙古军 raid, Boss = the
/// 葛二蛋 round, rank) and Exc the action. Replies carrying the plot record replace rec.PlotMap
/// before the callback.
/// </summary>
[Hotfix]
public class PlotHandler : class_HttpRequestHandler_hx
{
    public enum Module
    {
        enter,
        MGJ,
        Boss,
        rank,
    }

    /// <summary>
    /// Wire names as written ("socre" included).
    /// </summary>
    public enum Exc
    {
        log,
        bosshp,
        kill,
        socre,
        battle,
        restore,
    }

    public delegate void Delegate(bool success, object retBody);

    public override string subAddress
    {
        get
        {
            return "plot";
        }
    }

    Delegate del;
    Module module;
    Exc exc;
    PostBody postBody;

    /// <summary>
    /// _id is the level or, for battle and restore, the hero id; _eventId names an event. Unused
    /// ones go out as empty strings.
    /// </summary>
    public PlotHandler(Module _module, Exc _exc, string _id, string _eventId, Delegate _del = null)
    {
        module = _module;
        exc = _exc;
        postBody = new PostBody();
        postBody.module = _module.ToString();
        postBody.extension.exc = _exc.ToString();
        postBody.extension.id = _id;
        postBody.extension.event_id = _eventId;
        string str = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.UTF8.GetBytes(str);

        del = _del;
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)SERVER_RET.RET_OK)
        {
            object retBody = null;
            if (module == Module.rank)
            {
                retBody = JsonConvert.DeserializeObject<RetBody_Rank_Score>(jsonStr);
            }
            else if (module == Module.MGJ && exc == Exc.battle)
            {
                RetBody_Mongolia_Battle battle = JsonConvert.DeserializeObject<RetBody_Mongolia_Battle>(jsonStr);
                if (battle != null)
                {
                    battle.func_Set_hx();
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                retBody = battle;
            }
            else if (module == Module.MGJ && exc == Exc.restore)
            {
                RetBody_Mongolia_Restore restore = JsonConvert.DeserializeObject<RetBody_Mongolia_Restore>(jsonStr);
                if (restore != null)
                {
                    restore.func_Set_hx();
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                retBody = restore;
            }
            else
            {
                RetBody_Mongolia_Log log = JsonConvert.DeserializeObject<RetBody_Mongolia_Log>(jsonStr);
                if (log != null)
                {
                    log.func_Set_hx(module);
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                retBody = log;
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
            public string exc;
            public string id;
            public string event_id;
        }
    }

    /// <summary>
    /// Reply of the log and boss-hp requests: the plot record, and on enter the rank reward of the
    /// last 葛二蛋 round (null when there is none to report).
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody_Mongolia_Log
    {
        public class_Record_PlotMap_hx PlotMap;
        public Ret_Reward gourdinRankReward;

        public void func_Set_hx(Module _module)
        {
            if (PlotMap != null)
            {
                RecordManager.rec.PlotMap = PlotMap;
            }
            if (_module == Module.enter)
            {
                RecordManager.Inst.gourdinRankReward = gourdinRankReward;
            }
        }
    }

    /// <summary>
    /// One raid fight. code "1200" is a win; record.Plotmap is the plot record after it. add (only
    /// on a win) and props are what the fight earned, added to the player's totals here.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody_Mongolia_Battle
    {
        [Serializable]
        [Hotfix]
        public class Record
        {
            public class_Record_PlotMap_hx Plotmap;
        }

        [Serializable]
        [Hotfix]
        public class Add
        {
            public long copper;
            public int score;
            public int integral;
        }

        public string code;
        public Record record;
        public Add add;
        public Dictionary<string, int> props;

        public void func_Set_hx()
        {
            if (record != null && record.Plotmap != null)
            {
                RecordManager.rec.PlotMap = record.Plotmap;
            }
            if (add != null)
            {
                RecordManager.rec.copper += add.copper;
            }
            if (props != null)
            {
                foreach (var kv in props)
                {
                    RecordManager.Inst.func_SetProps_hx(kv.Key, RecordManager.Inst.func_GetPropsNumber_hx(kv.Key) + kv.Value);
                }
            }
        }
    }

    /// <summary>
    /// A hero brought back to the raid: the new hero statuses and the item totals after the
    /// restore item was spent.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody_Mongolia_Restore
    {
        public Dictionary<string, int> battleOut;
        public Dictionary<string, int> props;

        public void func_Set_hx()
        {
            if (battleOut != null)
            {
                RecordManager.rec.PlotMap.battleOut = battleOut;
            }
            if (props != null)
            {
                RecordManager.Inst.func_SetProps_hx(props);
            }
        }
    }

    /// <summary>
    /// A ladder (kill order or score); ranks are 0-based and extension is the player's own place.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody_Rank_Score
    {
        [Serializable]
        [Hotfix]
        public class RankEntry
        {
            public string recordName;
            public int rank;
            public long score;

            /// <summary>
            /// On the kill ladder the score is the moment of the kill.
            /// </summary>
            public string scoreAsTime
            {
                get
                {
                    return CommonFunctions.MakeDataTimeString(score);
                }
            }
        }

        [Serializable]
        [Hotfix]
        public class Extension
        {
            public int rank;
            public long score;
        }

        public List<RankEntry> rank;
        public Extension extension;
    }
}
