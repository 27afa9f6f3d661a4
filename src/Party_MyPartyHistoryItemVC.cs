/*
 * One row in the player's own party history. SetData copies a finished party record into bound
 * properties: the row number, the name derived from the party size, the guest and foe counts, the
 * start time as a date string, and the score and integral values.
 */
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix]
public class Party_MyPartyHistoryItemVC : M4u.M4uContextMonoBehaviour {
    class_Record_PartyInst_hx rec;

    M4u.M4uProperty<string> partyName = new M4u.M4uProperty<string>();
    public string PartyName {
        get { return partyName.Value; }
        set { partyName.Value = value; }
    }

    M4u.M4uProperty<int> index = new M4u.M4uProperty<int>();
    public int Index {
        get { return index.Value; }
        set { index.Value = value; }
    }

    M4u.M4uProperty<int> guestNumber = new M4u.M4uProperty<int>();
    public int GuestNumber {
        get { return guestNumber.Value; }
        set { guestNumber.Value = value; }
    }

    M4u.M4uProperty<int> foeNumber = new M4u.M4uProperty<int>();
    public int FoeNumber {
        get { return foeNumber.Value; }
        set { foeNumber.Value = value; }
    }

    M4u.M4uProperty<string> time = new M4u.M4uProperty<string>();
    public string Time {
        get { return time.Value; }
        set { time.Value = value; }
    }

    M4u.M4uProperty<int> scoreChange = new M4u.M4uProperty<int>();
    public int ScoreChange {
        get { return scoreChange.Value; }
        set { scoreChange.Value = value; }
    }

    M4u.M4uProperty<int> integralChange = new M4u.M4uProperty<int>();
    public int IntegralChange {
        get { return integralChange.Value; }
        set { integralChange.Value = value; }
    }

    public void SetData(int _id, class_Record_PartyInst_hx _rec)
    {
        rec = _rec;
        // Sizes other than 10 and 50 show PartyHelper's fallback name.
        PartyName = PartyHelper.GetPartyNameBySize(rec.up);
        Index = _id;
        GuestNumber = rec.joins;
        FoeNumber = rec.foes;
        // Here rec.time is formatted as a date and time, while the open party view uses it as the
        // base of a countdown.
        Time = CommonFunctions.MakeDataTimeString(rec.time);
        ScoreChange = rec.score;
        IntegralChange = rec.integral;
    }
}
