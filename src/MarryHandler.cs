/*
 * Sends one marriage request and applies its reply to the player record before calling back. The
 * constructor builds and serializes the whole body, and keeps the module so func_Handle_hx knows
 * which reply type to parse. Each reply type writes its part into RecordManager.rec and then
 * func_UpdateRecord_hx runs. Only after that does the callback receive the parsed reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using XLua;

/// <summary>
/// Marriage requests go to "marry". enter brings the marriage record; dealsuc settles one
/// finished marriage (named by its marrySuc key), which is then taken out of
/// rec.marryMap.marrySuc.
/// </summary>
[Hotfix]
public class MarryHandler : class_HttpRequestHandler_hx
{
    public enum Module
    {
        enter,
        dealsuc,
    }

    public delegate void Delegate(bool success, object retBody);

    public override string subAddress
    {
        get
        {
            return "marry";
        }
    }

    Delegate del;
    /// <summary>
    /// Chooses which reply type to parse; it is also sent as the body's module string.
    /// </summary>
    Module module;
    /// <summary>
    /// Kept after serializing because the dealsuc reply needs the key it was sent with.
    /// </summary>
    PostBody postBody;

    /// <summary>
    /// dealsuc passes the marrySuc key both as _childId and as _key. Unused arguments go out as
    /// empty strings and 0.
    /// </summary>
    public MarryHandler(Module _module, string _childId, string _userId, int _index, string _key, string _propsId, Delegate _del = null)
    {
        module = _module;
        postBody = new PostBody();
        // Enum ToString gives the member name, so the server receives "enter" or "dealsuc".
        postBody.module = _module.ToString();
        postBody.extension.child_id = _childId;
        postBody.extension.user_id = _userId;
        postBody.extension.index = _index;
        postBody.extension.key = _key;
        postBody.extension.props_id = _propsId;
        string str = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.UTF8.GetBytes(str);

        del = _del;
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)SERVER_RET.RET_OK)
        {
            // Stays null for a module with no reply type, which then reports failure just like a
            // bad status.
            object retBody = null;
            if (module == Module.enter)
            {
                RetBody_enter enter = JsonConvert.DeserializeObject<RetBody_enter>(jsonStr);
                if (enter != null)
                {
                    enter.func_Set_hx();
                    // Runs only when the reply parsed, after the record has been changed.
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                retBody = enter;
            }
            else if (module == Module.dealsuc)
            {
                RetBody_dealsuc dealsuc = JsonConvert.DeserializeObject<RetBody_dealsuc>(jsonStr);
                if (dealsuc != null)
                {
                    // The sent body is passed in because the reply does not name which marriage
                    // was settled.
                    dealsuc.func_Set_hx(postBody);
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                retBody = dealsuc;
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
            public string child_id;
            public string user_id;
            public int index;
            public string key;
            public string props_id;
        }
    }

    [Serializable]
    [Hotfix]
    public class RetBody_enter
    {
        public class_Record_MarryMap_hx marryMap;

        public void func_Set_hx()
        {
            if (marryMap != null)
            {
                // A reply without marryMap leaves the stored map as it was rather than clearing
                // it.
                RecordManager.rec.marryMap = marryMap;
            }
        }
    }

    /// <summary>
    /// add.props is the wedding gift (shown in the celebration); props are the player's new item
    /// totals with it.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody_dealsuc
    {
        [Serializable]
        [Hotfix]
        public class Add
        {
            public Dictionary<string, int> props;
        }

        public Add add;
        public Dictionary<string, int> props;

        public void func_Set_hx(PostBody _postBody)
        {
            // The key is removed even when props is absent. The gift in add is not written to the
            // record here.
            RecordManager.rec.marryMap.marrySuc.Remove(_postBody.extension.key);
            if (props != null)
            {
                RecordManager.Inst.func_SetProps_hx(props);
            }
        }
    }
}
