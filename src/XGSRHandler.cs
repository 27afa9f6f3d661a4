using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using XLua;

/// <summary>
/// Requests of a limited-time boss event go to "xgsr"; extension.key names the event. Replies
/// carry the event and the player's own event data as they now stand, and the rankings; they are
/// written into RecordManager before the callback.
/// </summary>
[Hotfix]
public class XGSRHandler : class_HttpRequestHandler_hx
{
    public enum Module
    {
        attack,
        get_rank,
        get_prank_reward,
        get_urank_reward,
        redeem_token,
    }

    public delegate void Delegate(bool success, object retBody);

    public override string subAddress
    {
        get
        {
            return "xgsr";
        }
    }

    Delegate del;
    Module module;
    PostBody postBody;

    public XGSRHandler(Module _module, PostBody.Extension _extension, Delegate _del = null)
    {
        module = _module;
        postBody = new PostBody();
        postBody.module = _module.ToString();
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
            RetBody retBody = null;
            if (module == Module.attack)
            {
                retBody = JsonConvert.DeserializeObject<RetBody_Attack>(jsonStr);
            }
            else if (module == Module.get_prank_reward || module == Module.get_urank_reward)
            {
                retBody = JsonConvert.DeserializeObject<RetBody_GetRankReward>(jsonStr);
            }
            else
            {
                retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
            }

            if (retBody != null)
            {
                retBody.func_Set_hx(postBody.extension.key);
                if (module == Module.get_prank_reward && RecordManager.Inst.currentXGSRPersonalData != null)
                {
                    RecordManager.Inst.currentXGSRPersonalData.got_prank_reward = 1;
                }
                else if (module == Module.get_urank_reward && RecordManager.Inst.currentXGSRPersonalData != null)
                {
                    RecordManager.Inst.currentXGSRPersonalData.got_urank_reward = 1;
                }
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
        /// key is the event id, index the weapon slot (attack), props_id the item to buy with
        /// tokens (redeem_token).
        /// </summary>
        [Serializable]
        [Hotfix]
        public class Extension
        {
            public string key = string.Empty;
            public int index;
            public string props_id = string.Empty;
        }
    }

    /// <summary>
    /// What every XGSR reply may carry, each part applied only when present: the event (boss hp,
    /// open flag), the player's own event data (weapon bag, tokens, rewards taken), the rankings
    /// and the player's new item totals.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody
    {
        public class_Record_XgsrEvent_hx xgsrEvent;
        public class_Record_XgsrPersonal_hx personal;
        public CheckBananaHandler.XGSRRankInfo rank;
        public Dictionary<string, int> props;

        public virtual void func_Set_hx(string _eventId)
        {
            if (xgsrEvent != null)
            {
                RecordManager.Inst.xgsrEventMap[_eventId] = xgsrEvent;
            }
            if (personal != null)
            {
                // The weapon choice is the player's own, not the server's; it carries over.
                class_Record_XgsrPersonal_hx old;
                if (RecordManager.rec.XgsrPersonalData.TryGetValue(_eventId, out old) && old != null)
                {
                    personal.currentWeaponIndex = old.currentWeaponIndex;
                }
                // currentXGSRPersonalData reads this map, so the new object is the current one.
                RecordManager.rec.XgsrPersonalData[_eventId] = personal;
            }
            if (rank != null)
            {
                RecordManager.Inst.currentXGSRRankData = rank;
            }
            if (props != null)
            {
                RecordManager.Inst.func_SetProps_hx(props);
            }
        }
    }

    /// <summary>
    /// One attack: score won and the item id dropped (add), besides the common parts.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody_Attack : RetBody
    {
        public int score;
        public string add;
    }

    /// <summary>
    /// A rank reward: add is what was granted (shown rising), resource the new resource totals.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody_GetRankReward : RetBody
    {
        public Dictionary<string, long> add;
        public Dictionary<string, long> resource;

        public override void func_Set_hx(string _eventId)
        {
            base.func_Set_hx(_eventId);
            if (resource != null)
            {
                RecordManager.Inst.func_SetRes_hx(resource);
            }
        }
    }
}
