using XLua;
using System.Collections.Generic;
using System;
using System.Text;
using Newtonsoft.Json;

#if UNITY_STANDALONE_WIN
[LuaCallCSharp()]
#else
[Hotfix(HotfixFlag.Stateless)]
#endif
public class PropsUseHandler : class_HttpRequestHandler_hx
{
    public delegate void Delegate(bool success, object ret);

    Delegate del = null;
    PostBody postBody;
    class_Config_ItemEntry_hx itemCfg;

    public PropsUseHandler(string item_id, int useNumber, Delegate _del = null,string _speak = "") :
    this(item_id, string.Empty, string.Empty, useNumber, string.Empty, string.Empty, _del, _speak)
    {
    }

    public PropsUseHandler(string item_id, string _hero_id, string _wife_id, int useNumber, string name, string icon, Delegate _del = null, string _speak = "")
    {
        postBody = new PostBody();
        itemCfg = ConfigManager.Inst.FindItem(item_id);

        postBody.props_id = item_id;
        postBody.extension.hero_id = _hero_id;
        postBody.extension.wife_id = _wife_id;
        postBody.extension.use = useNumber;
        postBody.extension.name = name;
        postBody.extension.icon = icon;
        postBody.extension.speak = _speak;

        string strData = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.UTF8.GetBytes(strData);


        del = _del;
    }


    public override string subAddress
    {
        get
        {
            return "props_use";
        }
    }

    public void SetIsMaterial(bool isMaterial = true)
    {
        postBody.extension.exc = isMaterial ? "material" : string.Empty;

        string strData = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.UTF8.GetBytes(strData);
    }

    public void SetIsChangeCloth(bool _value = true)
    {
        postBody.extension.exc = _value ? "change" : string.Empty;

        string strData = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.UTF8.GetBytes(strData);
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)SERVER_RET.RET_OK)
        {

            if (jsonStr == string.Empty)
            {
                if (del != null)
                {
                    del(false, null);
                }
                return;
            }
            if (postBody.extension.exc == "material")
            {
                RetBody_Merge retbody = JsonConvert.DeserializeObject<RetBody_Merge>(jsonStr);
                if (retbody != null)
                {
                    retbody.Set(postBody);
                    if (del != null)
                    {
                        del(true, retbody);
                    }
                    return;
                }

            }
            else
            {

                if (itemCfg.itemType == ItemType.Resource ||
                    itemCfg.itemType == ItemType.Package)
                {
                    RetBody_ResAndProps retbody = JsonConvert.DeserializeObject<RetBody_ResAndProps>(jsonStr);
                    if (retbody != null)
                    {
                        retbody.Parse();
                        RecordManager.Inst.func_UpdateRecord_hx();
                        if (del != null)
                        {
                            del(true, retbody);
                        }
                        return;
                    }
                }
                else if (itemCfg.itemType == ItemType.HeroPower)
                {
                    RetBody_Hero retbody = JsonConvert.DeserializeObject<RetBody_Hero>(jsonStr);
                    if (retbody != null)
                    {
                        retbody.Parse();
                        RecordManager.Inst.func_UpdateRecord_hx();
                        if (del != null)
                        {
                            del(true, retbody);
                        }
                        return;
                    }
                }
                else if (itemCfg.itemType == ItemType.Throne || itemCfg.itemType == ItemType.ChangeCloth)
                {
                    RetBody_SkinItem retbody = JsonConvert.DeserializeObject<RetBody_SkinItem>(jsonStr);

                    if (retbody != null)
                    {
                        retbody.Set();
                        if (del != null)
                        {
                            del(true, retbody);
                        }
                        return;
                    }
                }
                else if (itemCfg.itemType == ItemType.ChangeName)
                {
                    RetBody_ChangeName retbody = JsonConvert.DeserializeObject<RetBody_ChangeName>(jsonStr);
                    if (retbody != null)
                    {
                        retbody.Set();
                        if (del != null)
                        {
                            del(true, retbody);
                        }
                        return;
                    }
                }
                else if (itemCfg.itemType == ItemType.WifePower)
                {
                    RetBody_RandomWife retbody = JsonConvert.DeserializeObject<RetBody_RandomWife>(jsonStr);
                    if (retbody != null)
                    {
                        retbody.Set();
                        if (del != null)
                        {
                            del(true, retbody);
                        }
                        return;
                    }
                }
                else if (itemCfg.itemType == ItemType.ChangeHead)
                {
                    RetBody_IconItem retbody = JsonConvert.DeserializeObject<RetBody_IconItem>(jsonStr);
                    if (retbody != null)
                    {
                        retbody.Set();
                        if (del != null)
                        {
                            del(true, retbody);
                        }
                        return;
                    }

                }
            }
        }

        if (del != null)
        {
            del(false, null);
        }
    }

    public override void FakeHandle()
    {
        if (del != null)
            del(true, null);
    }

    #region PostBody
    [Hotfix(HotfixFlag.Stateless)]
    [Serializable]
    public class PostBody
    {
        public string props_id;
        public Extension extension = new Extension();

        [Hotfix(HotfixFlag.Stateless)]
        [Serializable]
        public class Extension
        {
            public string hero_id = string.Empty;
            public string wife_id = string.Empty;
            public int use = 1;
            public string name = string.Empty;
            public string icon = string.Empty;
            public string speak = string.Empty;
            public string exc = string.Empty;
        }
    }
    #endregion

    #region RetBody_ChangeName
    [Hotfix(HotfixFlag.Stateless)]
    [Serializable]
    public class RetBody_ChangeName
    {
        public Record record;
        public Dictionary<string, int> props;

        public void Set()
        {
            if (record != null)
            {
                RecordManager.rec.recordName = record.recordName;
            }
            RecordManager.Inst.func_SetProps_hx(props);
            RecordManager.Inst.func_UpdateRecord_hx();

        }

        [Hotfix(HotfixFlag.Stateless)]
        [Serializable]
        public class Record
        {
            public string recordName;
        }
    }
    #endregion

    #region RetBody_ResAndProps
    /// <summary>
    /// 资源以及道具
    /// </summary>
    [Hotfix(HotfixFlag.Stateless)]
    [Serializable]
    public class RetBody_ResAndProps
    {
        public Dictionary<string, int> add;
        public Ret_Resource resource;
        public Dictionary<string, int> props;

        public void Parse()
        {
            if (resource != null)
            {
                resource.Set();
            }

            if (props != null)
            {
                RecordManager.Inst.func_SetProps_hx(props);
            }
        }
    }
    #endregion

    #region RetBody_IconItem

    [Hotfix(HotfixFlag.Stateless)]
    [Serializable]
    public class RetBody_IconItem
    {
        public Record record;
        public Dictionary<string, int> props;
        public void Set()
        {
            RecordManager.rec.iconId = record.iconId;
            RecordManager.Inst.func_SetProps_hx(props);
            RecordManager.Inst.func_UpdateRecord_hx();

        }
        public class Record
        {
          public string iconId;
        }
    }
    #endregion

    #region RetBody_SkinItem

    [Hotfix(HotfixFlag.Stateless)]
    [Serializable]
    public class RetBody_SkinItem
    {
        public Record record;
        public Dictionary<string, int> props;
        public void Set()
        {
            if (record.clothesMap != null)
            {
                RecordManager.rec.clothesMap = record.clothesMap;
            }
            if (record.Clothes != null)
            {
                RecordManager.rec.Clothes = record.Clothes;
            }
            if(record.playerIdc!=null)
                RecordManager.rec.playerIdc = record.playerIdc;
            if (props != null)
            {
                RecordManager.Inst.func_SetProps_hx(props);
            }
            RecordManager.Inst.func_UpdateRecord_hx();
        }

        [Hotfix(HotfixFlag.Stateless)]
        [Serializable]
        public class Record
        {
            public Dictionary<string, List<string>> clothesMap;
            public string Clothes;
            public string playerIdc;
        }
    }
    #endregion

    #region RetBody_RandomWife

    [Hotfix(HotfixFlag.Stateless)]
    [Serializable]
    public class RetBody_RandomWife
    {
        public Dictionary<string, class_Record_Wife_hx> record;
        public Dictionary<string, AddEntry> add;
        public Dictionary<string, string[]> unlock_wifeSkill;
        public Dictionary<string, int> props;

        public void Set()
        {
            RecordManager.Inst.func_SetProps_hx(props);
            foreach (var wife in record)
            {
                if (RecordManager.rec.wifeMap.ContainsKey(wife.Key))
                {
                    RecordManager.rec.wifeMap[wife.Key].attraction = wife.Value.attraction;
                    RecordManager.rec.wifeMap[wife.Key].intimacy = wife.Value.intimacy;
                }
            }

            foreach (var wife in unlock_wifeSkill)
            {
                if (wife.Value.Length > 0)
                {
                    class_Record_Wife_hx wifeRecord = RecordManager.Inst.func_FindWife_hx(wife.Key);
                    foreach (var skill in wife.Value)
                    {
                        if (wifeRecord.skillMap.ContainsKey(skill))
                            wifeRecord.skillMap[skill].islock = (int)Wife.IsLock.unLock;
                    }
                }
            }


            RecordManager.Inst.func_UpdateRecord_hx();
        }

        public class AddEntry
        {
            public int intimacy;
            public int attraction;
        }
    }

    #endregion

    #region RetBody_HeroAdd
    [Hotfix(HotfixFlag.Stateless)]
    [Serializable]
    public class RetBody_HeroAdd
    {
        [Hotfix(HotfixFlag.Stateless)]
        [Serializable]
        public class RetBody_HeroPropAdd
        {
            public int elixir = 0;
        }

        public int bookExp = 0;
        public int skillExp = 0;
        public RetBody_HeroPropAdd force = new RetBody_HeroPropAdd();
        public RetBody_HeroPropAdd charm = new RetBody_HeroPropAdd();
        public RetBody_HeroPropAdd intelligence = new RetBody_HeroPropAdd();
        public RetBody_HeroPropAdd political = new RetBody_HeroPropAdd();

        public int GetPropAdd(HeroPropertyType propType)
        {
            object obj = GetType().GetField(propType.ToString()).GetValue(this);
            int ret = 0;
            if (propType == HeroPropertyType.bookExp || propType == HeroPropertyType.skillExp)
            {
                ret = (int)obj;
            }
            else
            {
                ret = ((RetBody_HeroPropAdd)obj).elixir;
            }
            return ret;
        }
    }
    #endregion

    #region RetBody_Merge

    [Hotfix(HotfixFlag.Stateless)]
    [Serializable]
    public class RetBody_Merge
    {
        public Dictionary<string, int> props;

        public void Set(PostBody _postBody)
        {
            RecordManager.Inst.func_SetProps_hx(props);

            int currentNum = RecordManager.Inst.func_GetPropsNumber_hx(_postBody.props_id);
            RecordManager.rec.propsMap[_postBody.props_id] = currentNum + 1;

            RecordManager.Inst.func_UpdateRecord_hx();
        }

    }
    #endregion

    #region RetBody_Hero

    [Hotfix(HotfixFlag.Stateless)]
    [Serializable]
    public class RetBody_Hero
    {
        public Dictionary<string, class_Record_Hero_hx> record;
        public Dictionary<string, RetBody_HeroAdd> add;
        public Ret_Property property;
        public Dictionary<string, int> props;



        private bool TryAddProp(ref Dictionary<HeroPropertyType, int> ret, RetBody_HeroAdd add, HeroPropertyType propType)
        {
            int adds = add.GetPropAdd(propType);
            if (adds > 0)
            {
                ret.Add(propType, adds);
                return true;
            }

            return false;
        }

        public Dictionary<HeroPropertyType, int> GetSingleHeroPropAdd()
        {
            Dictionary<HeroPropertyType, int> ret = new Dictionary<HeroPropertyType, int>();


            foreach (var data in add)
            {
                foreach (var v in Enum.GetValues(typeof(HeroPropertyType)))
                {
                    HeroPropertyType propType = (HeroPropertyType)v;
                    TryAddProp(ref ret, data.Value, propType);
                }
            }
            return ret;
        }


        public void Parse()
        {
            foreach (var data in record)
            {
                RecordManager.Inst.playerRecord.heroMap[data.Key] = data.Value;
            }

            property.Set();

            RecordManager.Inst.func_SetProps_hx(props);
        }
    }

    #endregion
}
