/*
 * Sends a rank request whose JSON body names a leaderboard module and an action, then handles the
 * reply according to that action. The constructor builds and encodes the body once. func_Handle_hx
 * reads the stored postBody.exc to choose which reply type to deserialize, applies any record
 * change, calls RecordManager.Inst.func_UpdateRecord_hx for the reward and fallback actions, and
 * reports to the optional delegate. A status other than RET_OK always gives del(false, null).
 */
using System.Collections.Generic;
using System;
using System.Text;
using Newtonsoft.Json;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class RankHandler : class_HttpRequestHandler_hx
{
    public delegate void Delegate(bool success, object retBody);
    Delegate del = null;

    public enum Module
    {
        power,//战力排行榜
        strage,//财富排行榜
        intimacy,//亲密度排行榜
    }

    /// <summary>
    /// These action strings are compared by value against postBody.exc in func_Handle_hx. Any other
    /// string falls through to the generic RetBody branch.
    /// </summary>
    public static string EXC_REWARD = "reward";
    public static string EXC_GET = "get";

    Module module;
    PostBody postBody;

    /// <summary>
    /// The enum member's name becomes the module string, so Module.strage is sent as "strage" and
    /// renaming a member changes the request. del may be null, and every delegate call below is
    /// guarded.
    /// </summary>
    public RankHandler(Module _module, string _exc, Delegate _del = null)
    {
        module = _module;
        postBody = new PostBody();
        postBody.module = _module.ToString();
        postBody.exc = _exc;

        string strData = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.Default.GetBytes(strData);

        del = _del;
    }

    public override string subAddress
    {
        get
        {
            return "rank";
        }
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)SERVER_RET.RET_OK)
        {

            // Each branch ends at the shared return, so with an OK status the delegate is called
            // exactly once with success true, even when deserialization yields null.
            if (postBody.exc == EXC_GET)
            {
                // The get reply is passed on without a null check or a record update; its display
                // text is read later through RankEntry.idcText.
                RetBody_Get retBody = JsonConvert.DeserializeObject<RetBody_Get>(jsonStr);
                if (del != null)
                    del(true, retBody);
            }
            else if (postBody.exc == EXC_REWARD)
            {
                RetBody_Reward retBody = JsonConvert.DeserializeObject<RetBody_Reward>(jsonStr);
                if (retBody != null)
                {
                    // Record changes are applied before func_UpdateRecord_hx is called, in the
                    // same order as the fallback branch below.
                    retBody.Set();
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                if (del != null)
                    del(true, retBody);
            }
            else
            {
                RetBody retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
                if (retBody != null)
                {

                    retBody.Set();
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                if (del != null)
                    del(true, retBody);
            }
            return;
        }

        if (del != null)
            del(false, null);
    }

    public override void FakeHandle()
    {
        if (del != null)
            del(true, null);
    }

    #region RetBody_Get
    [Hotfix(HotfixFlag.Stateless)]
    [Serializable]
    public class RetBody_Get
    {
        [Hotfix(HotfixFlag.Stateless)]
        public class RankEntry
        {
            public string uid;
            public string kingIdc;
            public string recordName;
            public int rank;
            public long score;
            public int vipLevel;
            public int guanzhiLevel;
            public string iconId;
            
            /// <summary>
            /// Gives the title text for the entry. With no kingIdc it looks up guanzhiLevel in the
            /// player level table; otherwise it looks up kingIdc in the king table. A missing entry
            /// in either table gives an empty string rather than null.
            /// </summary>
            public string idcText
            {
                get
                {
                    if(string.IsNullOrEmpty(kingIdc))
                    {
                        Config_PlayerLevelEntry entry = ConfigManager.Inst.FindPlayerLevel(guanzhiLevel);
                        if(entry != null)
                        {
                            return entry.level_name;
                        }

                        return string.Empty;
                    }
                    else
                    {
                        class_Config_KingTable_hx.class_Entry_hx entry = ConfigManager.Inst.config_KingTable.FindEntry(kingIdc);

                        if (entry != null)
                        {
                            return entry.name;
                        }
                        return string.Empty;
                    }
                }
            }
        }

        [Hotfix(HotfixFlag.Stateless)]
        public class Extension
        {
            public long score;
            public int rank;
            public string code;
        }

        public int msg;
        public Extension extension;
        public List<RankEntry> rank;

     
    }
    #endregion

    #region RetBody_Reward
    [Hotfix(HotfixFlag.Stateless)]
    [Serializable]
    public class RetBody_Reward
    {
        [Hotfix(HotfixFlag.Stateless)]
        public class Resource
        {
            public long gold;
        }

        [Hotfix(HotfixFlag.Stateless)]
        public class Add
        {
            public long gold;
        }

        public int LuckReward;
        public int index;
        public Add add;
        public Resource resource;

        public void Set()
        {
            // Overwrites the local gold with resource.gold; add.gold is not applied here. The
            // reply must carry resource, or this line throws.
            RecordManager.rec.gold = resource.gold;

        }
    }
    #endregion

    #region RetBody
    [Hotfix(HotfixFlag.Stateless)]
    [Serializable]
    public class RetBody
    {

        /// <summary>
        /// Has no body, so the fallback branch only triggers func_UpdateRecord_hx and passes the
        /// object through.
        /// </summary>
        public void Set()
        {
        }
    }
    #endregion

    [Hotfix(HotfixFlag.Stateless)]
    [Serializable]
    public class PostBody
    {
        public string module;
        public string exc;
    }
}
