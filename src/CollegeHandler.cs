/*
 * Sends a college action, made of a module name, a seat id and a hero id, as a JSON body and
 * merges the reply into the player record. On success, func_Handle_hx replaces the college map,
 * applies resources and hero experience when present, updates the record and reports success. An
 * empty reply, a null parse result or a status other than OK all end in the failure call at the
 * bottom.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using XLua;

[Hotfix]
public class CollegeHandler : class_HttpRequestHandler_hx
{
    public override string subAddress { get { return "college"; } }

    Delegate del;

    public delegate void Delegate(bool success, RetBody ret);
    public enum Module
    {
        refresh,
        add,
        onekey,
        complete,
        study,
    }
    PostBody postBody;

    public CollegeHandler(Module _module, int seatId, string hero_id, Delegate _del = null)
    {
        postBody = new PostBody();

        postBody.module = _module.ToString();
        postBody.extension = new PostBody.SeatOpParams(seatId, hero_id);
        string str = JsonConvert.SerializeObject(postBody);
        request.RawData = System.Text.Encoding.Default.GetBytes(str);

        del = _del;
    }

    [Serializable]
    [Hotfix]
    public class PostBody
    {
        public string module;

        [Serializable]
        [Hotfix]
        public class SeatOpParams
        {
            public SeatOpParams(int _site_id, string _hero_id)
            {
                site_id = _site_id;
                hero_id = _hero_id;
            }

            public int site_id;
            public string hero_id;
        }
        /// <summary>
        /// Starts with seat 0 and an empty hero id, so the body always has an extension until the
        /// constructor replaces it.
        /// </summary>
        public SeatOpParams extension = new SeatOpParams(0, string.Empty);
    }

    [Serializable]
    [Hotfix]
    public class RetBody
    {
        [Serializable]
        [Hotfix]
        public class HeroReward
        {
            public int skillExp;
            public int bookExp;
        }

        public System.Collections.Generic.Dictionary<string, int> LuckReward;
        public Record_CollegeMap record;
        public System.Collections.Generic.Dictionary<string, long> resource;
        public System.Collections.Generic.Dictionary<string, HeroReward> reward;
    }

    /// <summary>
    /// The reply carries each hero's new totals, and these are turned into gains as they are
    /// applied. For example, if a hero has bookExp 100 and the reply says 150, the entry becomes 50
    /// and the hero becomes 150. Callers reading ret.reward afterwards therefore see the increase,
    /// not the total. Entries for heroes not found locally keep their totals.
    /// </summary>
    void HandleHeroRewards(System.Collections.Generic.Dictionary<string, RetBody.HeroReward> reward)
    {
        foreach (var item in reward)
        {
            var hero = RecordManager.Inst.func_FindHeroRecord_hx(item.Key);
            if (hero != null)
            {
                item.Value.bookExp -= hero.bookExp;
                hero.bookExp += item.Value.bookExp;
                item.Value.skillExp -= hero.skillExp;
                hero.skillExp += item.Value.skillExp;
            }
        }
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)SERVER_RET.RET_OK)
        {
            // A successful status with an empty body counts as failure.
            if (jsonStr == string.Empty)
            {
                if (del != null)
                    del(false, null);
                return;
            }
            else
            {
                RetBody retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
                if (retBody != null)
                {
                    if (retBody.record != null)
                    {
                        RecordManager.Inst.playerRecord.collegeMap = retBody.record;
                    }
                    if (retBody.resource != null)
                    {
                        RecordManager.Inst.func_SetRes_hx(retBody.resource);
                    }
                    if (retBody.reward != null)
                    {
                        HandleHeroRewards(retBody.reward);
                    }
                    RecordManager.Inst.func_UpdateRecord_hx();
                    if (del != null)
                    {
                        del(true, retBody);
                        // Returning here stops the failure call below from running after a
                        // success.
                        return;
                    }
                }
            }
        }
        // Reached on a status other than OK, on a null parse result, or on success with no
        // callback; in the last case nothing is called.
        if (del != null)
            del(false, null);

    }

    public override void FakeHandle()
    {
        if (del != null)
            del(true, null);
    }
}
