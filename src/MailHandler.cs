using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using XLua;

/// <summary>
/// Mail requests go to "mail". refresh brings the player's mailbox, which is handed to the
/// callback; no screen in the code reads mail yet, so nothing is kept in the records.
/// </summary>
[Hotfix]
public class MailHandler : class_HttpRequestHandler_hx
{
    public enum Module
    {
        refresh,
    }

    public delegate void Delegate(bool success, object retBody);

    public override string subAddress
    {
        get
        {
            return "mail";
        }
    }

    Delegate del;
    PostBody postBody;

    /// <summary>
    /// _mailId names one mail; refresh sends it empty.
    /// </summary>
    public MailHandler(Module _module, string _mailId, Delegate _del = null)
    {
        postBody = new PostBody();
        postBody.module = _module.ToString();
        postBody.extension.mail_id = _mailId;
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
            public string mail_id;
        }
    }

    /// <summary>
    /// The mailbox: one entry per mail, with the reward it carries.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody_refresh
    {
        [Serializable]
        [Hotfix]
        public class Mail
        {
            public string id;
            public string title;
            public string text;
            public long time;
            public Ret_Reward reward;
        }

        public List<Mail> mail;
    }
}
