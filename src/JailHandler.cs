using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using XLua;

/// <summary>
/// Jail requests go to "jail". refresh brings the jail record, which replaces rec.jailMap, and
/// the reward of the refresh, which is handed to the callback and to the jail's item thrower.
/// </summary>
[Hotfix]
public class JailHandler : class_HttpRequestHandler_hx
{
    public enum Module
    {
        refresh,
    }

    public delegate void Delegate(bool success, Ret_Reward reward);

    public override string subAddress
    {
        get
        {
            return "jail";
        }
    }

    Delegate del;
    PostBody postBody;

    public JailHandler(Module _module, Delegate _del = null)
    {
        postBody = new PostBody();
        postBody.module = _module.ToString();
        string str = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.UTF8.GetBytes(str);

        del = _del;
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)SERVER_RET.RET_OK)
        {
            RetBody_refresh retBody = JsonConvert.DeserializeObject<RetBody_refresh>(jsonStr);
            if (retBody != null)
            {
                retBody.func_Set_hx();
                RecordManager.Inst.func_UpdateRecord_hx();
                del(true, retBody.reward);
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
    }

    [Serializable]
    [Hotfix]
    public class RetBody_refresh
    {
        public class_Record_JailMap_hx jailMap;
        public Ret_Reward reward;

        /// <summary>
        /// A prisoner the record does not hold yet is shown in the jail's unlocked popup; the
        /// reward's items go to the jail's thrower, which throws them when the jail shows.
        /// </summary>
        public void func_Set_hx()
        {
            JailVC jail = CommonObjects.Inst.jail.Component;
            if (jailMap != null)
            {
                foreach (string id in jailMap.List)
                {
                    if (!RecordManager.rec.jailMap.List.Contains(id))
                    {
                        jail.unlockPrisoner.SetData(id);
                        jail.unlockPrisoner.gameObject.SetActive(true);
                    }
                }
                RecordManager.rec.jailMap = jailMap;
            }
            if (reward != null)
            {
                jail.itemThrower.SetItems(new List<KeyValuePair<string, int>>(reward.props));
            }
        }
    }
}
