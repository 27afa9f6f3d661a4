/*
 * Row view for one chat message. SetData copies the sender name, text, relative time, server id
 * and a title label into M4u-backed properties. OnClick_Name later opens the sender's player panel
 * from the saved msg, so SetData must run first.
 */
using M4u;
using UnityEngine;

public class ChatWindowItemVC : M4uContextMonoBehaviour {

    /// <summary>
    /// Each public string property reads and writes the Value of its M4uProperty backing field.
    /// </summary>
    M4uProperty<string> roleName = new M4uProperty<string> ();
    public string RoleName
    {
        get
        {
            return roleName.Value;
        }
        set
        {
            roleName.Value = value;
        }
    }
    M4uProperty<string> content = new M4uProperty<string> ();
    public string Content
    {
        get
        {
            return content.Value;
        }
        set
        {
            content.Value = value;
        }
    }
    M4uProperty<string> time = new M4uProperty<string> ();
    public string Time
    {
        get
        {
            return time.Value;
        }
        set
        {
            time.Value = value;
        }
    }
    M4uProperty<string> vip = new M4uProperty<string> ();
    public string Vip {
        get {
            return vip.Value;
        }
        set {
            vip.Value = value;
        }
    }
    M4uProperty<string> server = new M4uProperty<string>();
    public string Server
    {
        get
        {
            return server.Value;
        }
        set
        {
            server.Value = value;
        }
    }

    ChatManager.ChatMsg msg;
    string kingid;
    public void SetData(ChatManager.ChatMsg _msg, bool _showKing)
    {
        msg = _msg;
        RoleName = _msg.roleBaseInfo.record_name + ": ";
        Content = msg.text;
        this.Time = CommonFunctions.MakeTimeIntervalText(this.msg.time);
        Server = msg.roleBaseInfo.server_id;
        // The title label uses the king entry when _showKing is set and idc is non-empty. Ids
        // without "king" are prefixed, so idc "3" becomes "king003". Otherwise a positive VIP
        // level selects the VIP list name, and in all other cases the label is empty. The
        // looked-up entries are dereferenced directly, so the id or level must exist in its table.
        if (_showKing && !string.IsNullOrEmpty(msg.roleBaseInfo.idc))
        {
            if (!msg.roleBaseInfo.idc.Contains("king"))
            {
                kingid = string.Format("king00{0}", msg.roleBaseInfo.idc);
            }
            else
            {
                kingid = msg.roleBaseInfo.idc;
            }
            var king = ConfigManager.Inst.config_KingTable.FindEntry(kingid);
            Vip = king.name;
        }
        else if (msg.roleBaseInfo.vip > 0)
        {
            int lvl = _msg.roleBaseInfo.vip;
            var vipSys = ConfigManager.Inst.config_VipList.Find(lvl);
            Vip = vipSys.name;
        }
        else
        {
            Vip = string.Empty;
        }
    }

    /// <summary>
    /// 点击名称
    /// </summary>
    public void OnClick_Name()
    {
        // Only senders with a uid open the other-player panel, which is given the uid and server
        // id before it is activated.
        if (!string.IsNullOrEmpty(msg.roleBaseInfo.uid))
        {
            CommonObjects.Inst.otherPlayer.Component.SetData(msg.roleBaseInfo.uid,msg.roleBaseInfo.server_id);
            CommonObjects.Inst.otherPlayer.Inst.SetActive(true);
        }
    }
}
