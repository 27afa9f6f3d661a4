/*
 * End-of-party report. SetData copies the party size name, the guest count, the score and the
 * integral from a party-end record, then lists each guest who scored, in the order joinMap holds
 * them. The record is kept in a field because ShowLog reads its joinMap.
 */
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix]
public class Party_PartyReportVC : M4u.M4uContextMonoBehaviour {
    class_Record_PartyEnd_hx rec;

    public UIItemAlloter alloter;

    M4u.M4uProperty<string> partyName = new M4u.M4uProperty<string>();
    public string PartyName {
        get { return partyName.Value; }
        set { partyName.Value = value; }
    }

    M4u.M4uProperty<int> memberNumber = new M4u.M4uProperty<int>();
    public int MemberNumber {
        get { return memberNumber.Value; }
        set { memberNumber.Value = value; }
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

    public void SetData(class_Record_PartyEnd_hx _rec)
    {
        rec = _rec;
        PartyName = PartyHelper.GetPartyNameBySize(_rec.up);
        MemberNumber = _rec.joins;
        ScoreChange = _rec.score;
        IntegralChange = _rec.integral;
        ShowLog();
    }

    /// <summary>
    /// Guests with a score of zero are skipped; the rank passed counts the rows shown, from 0.
    /// </summary>
    void ShowLog()
    {
        // Old rows are cleared first, so a second SetData replaces the list instead of appending
        // to it.
        alloter.ResetAllItems();
        int rank = 0;
        for (int i = 0; i < rec.joinMap.Count; i++)
        {
            if (rec.joinMap[i].score == 0)
                continue;
            var itemGo = alloter.MakeNewItem();
            var item = itemGo.GetComponent<RankEntryVC>();
            // rank++ passes the current value and then increments it. For example, three scoring
            // guests among five seats get 0, 1 and 2, and zero-score seats leave no gap.
            item.SetData(rank++, rec.joinMap[i]);
        }
    }
}
