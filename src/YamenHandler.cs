using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using XLua;

/// <summary>
/// Every yamen request goes to "yamen"; the module picks the action. Replies that move the
/// sortie on (start, restore, boosts, battles, revenge, hunt, challenge) carry the new yamen map
/// (local yamenMap or cross-server gvgMap), which replaces the record before the callback runs.
/// </summary>
[Hotfix]
public class YamenHandler : class_HttpRequestHandler_hx
{
    /// <summary>
    /// Members are the wire names; "_out" goes out as "out".
    /// </summary>
    public enum Module
    {
        enter,
        _out,
        restore,
        battle,
        gain,
        defend,
        log,
        foe,
        fuchou,
        search,
        zhuisha,
        tiaozhan,
        rank,
        reward,
        personreward,
        unionreward,
        successive,
    }

    public delegate void Delegate(bool success, System.Object retBody);

    public override string subAddress
    {
        get
        {
            return "yamen";
        }
    }

    Delegate del;
    Module module;
    PostBody postBody;

    /// <summary>
    /// Arguments that a module does not use go out as empty strings.
    /// </summary>
    public YamenHandler(Module _module, string _heroId, string _userId, string _boostId, string _key, Delegate _del = null)
    {
        module = _module;
        postBody = new PostBody();
        postBody.module = _module.ToString().TrimStart('_');
        postBody.extension.hero_id = _heroId;
        postBody.extension.user_id = _userId;
        postBody.extension.boost_id = _boostId;
        postBody.extension.key = _key;
        string str = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.UTF8.GetBytes(str);

        del = _del;
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)SERVER_RET.RET_OK)
        {
            object retBody = null;
            switch (module)
            {
                case Module.enter:
                    class_Record_YamenMap_hx map = JsonConvert.DeserializeObject<class_Record_YamenMap_hx>(jsonStr);
                    if (map != null)
                    {
                        RecordManager.rec.yamenMap = map;
                        RecordManager.Inst.func_UpdateRecord_hx();
                    }
                    retBody = map;
                    break;
                case Module.battle:
                    // The caller casts by the panel's mode, so the reply type follows it too.
                    if (CommonObjects.Inst.yamen.Component.kf == YamenKF.Yamen)
                    {
                        class_RetBody_Battle_hx battle = JsonConvert.DeserializeObject<class_RetBody_Battle_hx>(jsonStr);
                        if (battle != null)
                        {
                            battle.func_Set_hx();
                            RecordManager.Inst.func_UpdateRecord_hx();
                        }
                        retBody = battle;
                    }
                    else
                    {
                        class_gvgRetBody_Battle_hx battle = JsonConvert.DeserializeObject<class_gvgRetBody_Battle_hx>(jsonStr);
                        if (battle != null)
                        {
                            battle.func_Set_hx();
                            RecordManager.Inst.func_UpdateRecord_hx();
                        }
                        retBody = battle;
                    }
                    break;
                case Module._out:
                case Module.restore:
                case Module.gain:
                case Module.fuchou:
                case Module.zhuisha:
                case Module.tiaozhan:
                    class_RetBody_Map_hx mapBody = JsonConvert.DeserializeObject<class_RetBody_Map_hx>(jsonStr);
                    if (mapBody != null)
                    {
                        mapBody.func_Set_hx();
                        RecordManager.Inst.func_UpdateRecord_hx();
                    }
                    retBody = mapBody;
                    break;
                case Module.successive:
                    class_RetBody_Successive_hx streak = JsonConvert.DeserializeObject<class_RetBody_Successive_hx>(jsonStr);
                    if (streak != null)
                    {
                        streak.func_Set_hx();
                        RecordManager.Inst.func_UpdateRecord_hx();
                    }
                    retBody = streak;
                    break;
                case Module.defend:
                    Dictionary<string, class_RetBody_DefenseMsg_hx> msgs = JsonConvert.DeserializeObject<Dictionary<string, class_RetBody_DefenseMsg_hx>>(jsonStr);
                    if (msgs != null)
                    {
                        // Kept for the unread-message badge on the main panel.
                        RecordManager.Inst.yamenDefenseMsgs = msgs;
                        RecordManager.Inst.func_UpdateRecord_hx();
                    }
                    retBody = msgs;
                    break;
                case Module.log:
                    retBody = JsonConvert.DeserializeObject<List<class_RetBody_DefenseMsg_hx>>(jsonStr);
                    break;
                case Module.foe:
                    retBody = JsonConvert.DeserializeObject<Dictionary<string, class_RetBody_EnemyMsg_hx>>(jsonStr);
                    break;
                case Module.search:
                    retBody = JsonConvert.DeserializeObject<class_RetBody_HuntSearch_hx>(jsonStr);
                    break;
                case Module.rank:
                    retBody = JsonConvert.DeserializeObject<class_RetBody_Rank_hx>(jsonStr);
                    break;
                case Module.reward:
                case Module.personreward:
                case Module.unionreward:
                    class_RetBody_Rankreward_hx reward = JsonConvert.DeserializeObject<class_RetBody_Rankreward_hx>(jsonStr);
                    if (reward != null)
                    {
                        reward.func_Set_hx(module);
                        RecordManager.Inst.func_UpdateRecord_hx();
                    }
                    retBody = reward;
                    break;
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
            public string hero_id;
            public string user_id;
            public string boost_id;
            public string key;
        }
    }

    /// <summary>
    /// The player's new yamen state; props and resource are the new totals of whatever the
    /// action spent (restore and hunt items, boost gold). Each part is applied only when present.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class class_RetBody_Map_hx
    {
        public class_Record_YamenMap_hx yamenMap;
        public class_Record_gvgYamenMap_hx gvgMap;
        public Dictionary<string, int> props;
        public Dictionary<string, long> resource;

        public virtual void func_Set_hx()
        {
            if (yamenMap != null)
            {
                RecordManager.rec.yamenMap = yamenMap;
            }
            if (gvgMap != null)
            {
                RecordManager.rec.gvgMap = gvgMap;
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
    /// The streak reward (every third straight win): reward is the granted row of
    /// config_YamenRewardTable; hero holds the hero records it raised (skill or book exp), props
    /// the item totals when it is a restore item.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class class_RetBody_Successive_hx : class_RetBody_Map_hx
    {
        public string reward;
        public Dictionary<string, class_Record_Hero_hx> hero;

        public override void func_Set_hx()
        {
            base.func_Set_hx();
            if (hero != null)
            {
                foreach (var kv in hero)
                {
                    RecordManager.rec.heroMap[kv.Key] = kv.Value;
                }
            }
        }
    }

    /// <summary>
    /// Result of one local yamen fight: Ahp is the player's hero's hp after it, Bhp the enemy
    /// hero's. yamenMap is the yamen state after the fight.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class class_RetBody_Battle_hx
    {
        public bool isWin;
        public long Ahp;
        public long Bhp;
        public class_Record_YamenMap_hx yamenMap;

        public void func_Set_hx()
        {
            if (yamenMap != null)
            {
                RecordManager.rec.yamenMap = yamenMap;
            }
        }
    }

    /// <summary>
    /// The cross-server twin of class_RetBody_Battle_hx, carrying the gvg map instead.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class class_gvgRetBody_Battle_hx
    {
        public bool isWin;
        public long Ahp;
        public long Bhp;
        public class_Record_gvgYamenMap_hx gvgMap;

        public void func_Set_hx()
        {
            if (gvgMap != null)
            {
                RecordManager.rec.gvgMap = gvgMap;
            }
        }
    }

    /// <summary>
    /// One fight against the player's yamen (defend) or one kill-log line (log). result is the
    /// score change as text; all is 1 when every hero was beaten; mode is a YamenMode value.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class class_RetBody_DefenseMsg_hx
    {
        public string name;
        public long score;
        public string hero;
        public int kill;
        public string result;
        public long time;
        public int mode;
        public int all;
        public string uid;
    }

    [Serializable]
    [Hotfix]
    public class class_RetBody_EnemyMsg_hx
    {
        public string name;
        public long score;
        public long time;
        public long power;
        public int guanzhiLevel;
        public string uid;
    }

    [Serializable]
    [Hotfix]
    public class class_RetBody_HuntSearch_hx
    {
        public string recordName;
        public int guanzhiLevel;
        public string kingIdc;
        public long power;
        public int heroSn;
        public long score;
        public int rank;
        public string iconId;
        public string uid;
    }

    /// <summary>
    /// rank lists the leaders; extension is the player's own place.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class class_RetBody_Rank_hx
    {
        public List<RankHandler.RetBody_Get.RankEntry> rank;
        public RankHandler.RetBody_Get.Extension extension;
    }

    /// <summary>
    /// reward is what was granted (shown rising); resource and props are the new totals.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class class_RetBody_Rankreward_hx
    {
        public Dictionary<string, long> reward;
        public Dictionary<string, long> resource;
        public Dictionary<string, int> props;

        /// <summary>
        /// A cross-server reward also marks the event's reward as taken.
        /// </summary>
        public void func_Set_hx(Module _module)
        {
            if (resource != null)
            {
                RecordManager.Inst.func_SetRes_hx(resource);
            }
            if (props != null)
            {
                RecordManager.Inst.func_SetProps_hx(props);
            }
            if (_module != Module.reward && RecordManager.rec.gvgMap.gvg != null)
            {
                RecordManager.rec.gvgMap.gvg.get = true;
            }
        }
    }
}
