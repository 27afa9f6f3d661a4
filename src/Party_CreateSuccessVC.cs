/*
 * Fills the creation-success panel from a party record. It shows the display name that PartyHelper
 * derives from the party size up, together with the record's uid.
 */
using UnityEngine;

[XLua.Hotfix]
public class Party_CreateSuccessVC : M4u.M4uContextMonoBehaviour
{
    M4u.M4uProperty<string> partyName = new M4u.M4uProperty<string>();
    public string PartyName
    {
        get { return partyName.Value; }
        set { partyName.Value = value; }
    }

    M4u.M4uProperty<string> uid = new M4u.M4uProperty<string>();
    public string Uid
    {
        get { return uid.Value; }
        set { uid.Value = value; }
    }

    public void SetData(class_Record_PartyInst_hx _rec)
    {
        PartyName = PartyHelper.GetPartyNameBySize(_rec.up);
        Uid = _rec.uid;
    }
}
