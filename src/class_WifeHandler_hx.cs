/*
 * Sends one companion action (a Module value) to the "wife" endpoint and applies the reply to
 * RecordManager's player record. The constructor fills a PostBody with the module name and the
 * wife, props and skill ids, then serializes it to JSON as the request body. func_Handle_hx
 * compares the stored module string with each enum name and deserializes the matching reply type.
 * It calls that type's func_Set_hx, passing the PostBody or wife id where the reply alone is not
 * enough, then func_UpdateRecord_hx and the callback. Every callback call is preceded by a null
 * check on the delegate.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using XLua;

[Hotfix]
public class class_WifeHandler_hx : class_HttpRequestHandler_hx
{
    /// <summary>
    /// ToString on these names gives the module string that is sent and later compared in
    /// func_Handle_hx, so renaming a value changes the protocol.
    /// </summary>
    public enum Module
    {
        islock, random, onekey, patronize, up, restore, reward, refresh
    }

    public delegate void Delegate(bool success, System.Object retBody);

    public override string subAddress
    {
        get
        {
            return "wife";
        }
    }

    /// <summary>
    /// May be null; each invocation below checks it first.
    /// </summary>
    Delegate del;
    /// <summary>
    /// Kept so the reply handler knows which module was requested and which wife id it targeted.
    /// </summary>
    private class_PostBody_hx postBody = null;

    /// <summary>
    /// Unused ids default to empty strings, so all three extension fields are always present in the
    /// JSON. The body is serialized once here, and later edits to postBody do not change the
    /// request.
    /// </summary>
    public class_WifeHandler_hx(Module _module, Delegate _del = null
        , string _wife_id = "", string _props_id = "", string _skill_id="")
    {
        this.postBody = new class_PostBody_hx();
        this.postBody.module = _module.ToString();
        this.postBody.extension.wife_id = _wife_id;
        this.postBody.extension.props_id = _props_id;
        this.postBody.extension.skill_id = _skill_id;

        var reqJson = JsonConvert.SerializeObject(this.postBody);
        this.request.RawData = Encoding.Default.GetBytes(reqJson);
        this.del = _del;
    }

    /// <summary>
    /// The islock and random branches invoke the delegate only when the reply parses, so a null
    /// body there yields no callback. The other branches always report success, possibly with a
    /// null body.
    /// </summary>
    override public void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)SERVER_RET.RET_OK)
        {
            // Modules are matched by string because postBody stores the name, not the enum value.
            if (this.postBody.module == Module.islock.ToString())
            {
                var retBody = JsonConvert.DeserializeObject<class_RetBody_islock_hx>(jsonStr);
                if (retBody != null)
                {
                    retBody.func_Set_hx();
                    RecordManager.Inst.func_UpdateRecord_hx();
                    if (del != null)
                        del.Invoke(true, retBody);
                }
            }
            else if (this.postBody.module == Module.random.ToString() || this.postBody.module == Module.onekey.ToString())
            {
                // random and onekey share a reply type; the PostBody is passed so the requested
                // wife can be credited with children.
                var retBody = JsonConvert.DeserializeObject<class_RetBody_random_hx>(jsonStr);
                if (retBody != null)
                {
                    retBody.func_Set_hx(this.postBody);
                    RecordManager.Inst.func_UpdateRecord_hx();
                    if (del != null)
                        del.Invoke(true, retBody);
                }
            }
            else if (this.postBody.module == Module.refresh.ToString())
            {
                var retBody = JsonConvert.DeserializeObject<class_RetBody_refresh_hx>(jsonStr);
                if (retBody != null)
                {
                    retBody.func_Set_hx();
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                // From here on (refresh, restore, patronize, up, reward), the callback runs even
                // when the body parsed to null, with null as the body.
                if (del != null)
                    del.Invoke(true, retBody);
            }
            else if (this.postBody.module == Module.restore.ToString())
            {
                var retBody = JsonConvert.DeserializeObject<class_RetBody_restore_hx>(jsonStr);
                if (retBody != null)
                {
                    retBody.func_Set_hx();
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                if (del != null)
                    del.Invoke(true, retBody);
            }
            else if (this.postBody.module == Module.patronize.ToString())
            {
                var retBody = JsonConvert.DeserializeObject<class_RetBody_patronize_hx>(jsonStr);
                if (retBody != null)
                {
                    retBody.func_Set_hx(this.postBody);
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                if (del != null)
                    del.Invoke(true, retBody);
            }
            else if (this.postBody.module == Module.up.ToString())
            {
                var retBody = JsonConvert.DeserializeObject<class_RetBody_up_hx>(jsonStr);
                if (retBody != null)
                {
                    // up and reward receive only the wife id from the extension, not the whole
                    // PostBody.
                    retBody.func_Set_hx(this.postBody.extension.wife_id);
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                if (del != null)
                    del.Invoke(true, retBody);
            }
            else if (this.postBody.module == Module.reward.ToString())
            {
                var retBody = JsonConvert.DeserializeObject<class_RetBody_reward_hx>(jsonStr);
                if (retBody != null)
                {
                    retBody.func_Set_hx(this.postBody.extension.wife_id);
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                if (del != null)
                    del.Invoke(true, retBody);
            }
            // Returning here keeps an OK reply from also reaching the failure callback below.
            return;
        }

        // Non-OK status: failure with a null body and no record change.
        if (del != null)
            del.Invoke(false, null);
    }

    override public void FakeHandle()
    {
        // Success with a null body; the record is not touched.
        if (del != null)
            del.Invoke(true, null);
    }

    [Serializable]
    [Hotfix]
    public class class_PostBody_hx
    {
        public string module;
        /// <summary>
        /// Created with the body so the constructor can assign extension fields directly.
        /// </summary>
        public class_Extension_hx extension = new class_Extension_hx();

        [Hotfix]
        [Serializable]
        public class class_Extension_hx
        {
            public string wife_id = string.Empty;
            public string props_id = string.Empty;
            public string skill_id = string.Empty;
        }
    }

    [Serializable]
    [Hotfix]
    public class class_RetBody_islock_hx
    {
        public Dictionary<string, class_Record_Wife_hx> unlock_wife;

        /// <summary>
        /// For each entry, stores the key in LocalSaveManager.unlockWife and adds or replaces the
        /// record in wifeMap. With several entries, unlockWife ends on the last one enumerated.
        /// </summary>
        public void func_Set_hx()
        {
            foreach (var keyValue in unlock_wife)
            {
                LocalSaveManager.Inst.unlockWife = keyValue.Key;
                RecordManager.Inst.playerRecord.wifeMap[keyValue.Key] = keyValue.Value;
            }
        }
    }
    [Serializable]
    [Hotfix]
    public class class_RetBody_random_hx
    {
        public class_Record_hx record;
        public Dictionary<string, class_Add_hx> add;
        public Dictionary<string,string> get_child;

        [Serializable]
        [Hotfix]
        public class class_Record_hx
        {
            public class_Record_WifePaternityMap_hx wifePaternityMap;
        }
        [Serializable]
        [Hotfix]
        public class class_Add_hx
        {
            public int LuckReward;
            public int get_miracle;
            public int exp;

            /// <summary>
            /// True only when get_miracle equals 1; 0, 2 or any other value gives false.
            /// </summary>
            public bool isMiracle
            {
                get
                {
                    return this.get_miracle == 1;
                }
            }
        }

        public void func_Set_hx(class_PostBody_hx _postBody)
        {
            // The paternity map is replaced only when the reply carries one, and it is stamped
            // with the simulated server time.
            if (this.record != null && this.record.wifePaternityMap != null)
            {
                RecordManager.Inst.playerRecord.wifePaternityMap = this.record.wifePaternityMap;
                RecordManager.Inst.playerRecord.wifePaternityMap.lastUpdateTime = NetConfigManager.Inst.SimServerTime;
            }
            foreach (var keyValue in add)
            {
                var wife = RecordManager.Inst.func_FindWife_hx(keyValue.Key);
                if (wife != null)
                {
                    // Exp is added as a delta: 40 plus 15 gives 55.
                    wife.exp += keyValue.Value.exp;
                    // Every companion listed in add gains the full child count; the requested
                    // companion gains it below only when add does not list her.
                    if (this.get_child != null && this.get_child.Count > 0)
                        wife.chidrenSn += this.get_child.Count;
                }
            }

            // newChild is set only when at least one child came back. Example: with two entries in
            // get_child, add listing A and B, and requested wife C, each of A, B and C gains 2. If
            // the requested wife is A, she gains 2 once.
            if (this.get_child != null && this.get_child.Count > 0)
            {
                RecordManager.Inst.newChild = true;
                class_Record_Wife_hx wife = RecordManager.Inst.func_FindWife_hx(_postBody.extension.wife_id);
                if (wife != null && !add.ContainsKey(_postBody.extension.wife_id))
                    wife.chidrenSn += this.get_child.Count;
            }
        }
    }
    [Serializable]
    [Hotfix]
    public class class_RetBody_refresh_hx
    {
        public class_Record_WifePaternityMap_hx wifePaternityMap;

        /// <summary>
        /// Replaces the whole paternity map and records the simulated server time as its
        /// lastUpdateTime.
        /// </summary>
        public void func_Set_hx()
        {
            RecordManager.Inst.playerRecord.wifePaternityMap = this.wifePaternityMap;
            RecordManager.Inst.playerRecord.wifePaternityMap.lastUpdateTime = NetConfigManager.Inst.SimServerTime;
        }
    }
    [Serializable]
    [Hotfix]
    public class class_RetBody_restore_hx
    {
        public class_Record_hx record;
        public Dictionary<string, int> props;

        [Hotfix]
        [Serializable]
        public class class_Record_hx
        {
           public class_Record_WifePaternityMap_hx wifePaternityMap;
        }

        public void func_Set_hx()
        {
            // Same replacement as refresh, but the map is read from record; props then go to
            // func_SetProps_hx.
            RecordManager.Inst.playerRecord.wifePaternityMap = this.record.wifePaternityMap;
            RecordManager.Inst.playerRecord.wifePaternityMap.lastUpdateTime = NetConfigManager.Inst.SimServerTime;
            RecordManager.Inst.func_SetProps_hx(this.props);
        }
    }
    [Serializable]
    [Hotfix]
    public class class_RetBody_patronize_hx
    {
        public class_Record_hx record;
        public Dictionary<string, class_Add_hx> add;
        public Dictionary<string, string[]> unlock_wifeSkill;
        public Dictionary<string, string> get_child;

        [Hotfix]
        public class class_Record_hx
        {
            public long gold;
        }
        [Hotfix]
        public class class_Add_hx
        {
            public int intimacy;
            public int exp;
        }

        /// <summary>
        /// Gold is replaced by the server total, and intimacy and exp deltas are added to each
        /// companion found (unknown ids are skipped), so intimacy 10 plus 3 gives 13. Listed skills
        /// are then unlocked, and children are credited to the requested wife only, unlike random,
        /// which also credits every companion in add.
        /// </summary>
        public void func_Set_hx(class_PostBody_hx _postBody)
        {
            class_PlayerRecord_Main_hx playerRecord = RecordManager.Inst.playerRecord;
            playerRecord.gold = this.record.gold;
            foreach (var keyValue in add)
            {
                class_Record_Wife_hx wife = RecordManager.Inst.func_FindWife_hx(keyValue.Key);
                if (wife != null)
                {
                    wife.intimacy += keyValue.Value.intimacy;
                    wife.exp += keyValue.Value.exp;
                }
            }

            foreach (var keyValue in unlock_wifeSkill)
            {
                // Empty id arrays are skipped before the companion lookup; ids missing from
                // skillMap are ignored.
                if (keyValue.Value.Length > 0)
                {
                    class_Record_Wife_hx wife = RecordManager.Inst.func_FindWife_hx(keyValue.Key);
                    foreach (var id in keyValue.Value)
                    {
                        if (wife.skillMap.ContainsKey(id))
                        {
                            wife.skillMap[id].islock = (int)Wife.IsLock.unLock;
                        }
                    }
                }
            }

            // Children count once per get_child entry: three entries add 3 to chidrenSn.
            if (this.get_child != null && this.get_child.Count > 0)
            {
                RecordManager.Inst.newChild = true;
                class_Record_Wife_hx wife = RecordManager.Inst.func_FindWife_hx(_postBody.extension.wife_id);
                if (wife != null)
                    wife.chidrenSn += this.get_child.Count;
            }
        }
    }
    [Serializable]
    [Hotfix]
    public class class_RetBody_up_hx
    {
        public class_Record_hx record;
        public Ret_Property property;

        [Serializable]
        [Hotfix]
        public class class_Record_hx
        {
            public Dictionary<string, class_Record_Hero_hx> hero;
            public Dictionary<string, class_Record_WifeSkill_hx> wife;
            public int exp;
        }

        /// <summary>
        /// Applies the property changes first. It then replaces only heroes already in heroMap and
        /// skills already in the wife's skillMap, so new keys in the reply are dropped.
        /// </summary>
        public void func_Set_hx(string wifeId)
        {
            this.property.Set();
            class_PlayerRecord_Main_hx playerRecord = RecordManager.Inst.playerRecord;
            foreach (var keyValue in record.hero)
            {
                if (playerRecord.heroMap.ContainsKey(keyValue.Key))
                    playerRecord.heroMap[keyValue.Key] = keyValue.Value;
            }
            class_Record_Wife_hx wife = RecordManager.Inst.func_FindWife_hx(wifeId);
            foreach (var keyValue in record.wife)
            {
                if (wife.skillMap.ContainsKey(keyValue.Key))
                    wife.skillMap[keyValue.Key] = keyValue.Value;
            }
            // Exp is set, not added: a wife at 40 with a reply exp of 55 ends at 55.
            wife.exp = record.exp;
        }
    }
    [Serializable]
    [Hotfix]
    public class class_RetBody_reward_hx
    {
        public Dictionary<string, class_Add_hx> add;
        public Dictionary<string, string[]> unlock_wifeSkill;
        public Dictionary<string, int> props;

        [Serializable]
        [Hotfix]
        public class class_Add_hx
        {
            public int intimacy;
            public int attraction;
        }

        /// <summary>
        /// The companions changed are the keys of add and unlock_wifeSkill. Their intimacy and
        /// attraction deltas are added (ids not found are skipped), then props go to
        /// func_SetProps_hx.
        /// </summary>
        public void func_Set_hx(string wifeId)
        {
            foreach (var keyValue in this.add)
            {
                var wife = RecordManager.Inst.func_FindWife_hx(keyValue.Key);
                if (wife != null)
                {
                    wife.intimacy += keyValue.Value.intimacy;
                    wife.attraction += keyValue.Value.attraction;
                }
            }
            RecordManager.Inst.func_SetProps_hx(this.props);
            foreach (var skillIdsMap in unlock_wifeSkill)
            {
                // Same unlock rule as patronize: empty arrays are skipped, and only ids already in
                // skillMap are marked unLock.
                if (skillIdsMap.Value.Length > 0)
                {
                    class_Record_Wife_hx wife = RecordManager.Inst.func_FindWife_hx(skillIdsMap.Key);
                    foreach (var id in skillIdsMap.Value)
                    {
                        if (wife.skillMap.ContainsKey(id))
                        {
                            wife.skillMap[id].islock = (int)Wife.IsLock.unLock;
                        }
                    }
                }
            }
        }
    }
}
