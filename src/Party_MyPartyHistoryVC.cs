/*
 * Lists the player's own parties, rebuilt from the record each time the panel is enabled. Rows are
 * ordered oldest first and numbered from 1.
 */
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix]
public class Party_MyPartyHistoryVC : M4u.M4uContextMonoBehaviour {
    public UIItemAlloter alloter;

    M4u.M4uProperty<bool> showEmptyTip = new M4u.M4uProperty<bool>();
    public bool ShowEmptyTip {
        get { return showEmptyTip.Value; }
        set { showEmptyTip.Value = value; }
    }

    private void OnEnable()
    {
        ResetData();
    }

    int ComparePartyRecordByTime(class_Record_PartyInst_hx a, class_Record_PartyInst_hx b)
    {
        if (a.time < b.time)
            return -1;
        if (a.time > b.time)
            return 1;
        return 0;
    }

    void ResetData()
    {
        alloter.ResetAllItems();

        var list = RecordManager.rec.PartyMap.myparty;
        ShowEmptyTip = list.Count == 0;

        // Sorts the record's own myparty list in place, so the stored order changes for every
        // other reader as well. The empty tip above depends only on the count.
        list.Sort(ComparePartyRecordByTime);

        for (int i = 0; i < list.Count; i++)
        {
            var itemGo = alloter.MakeNewItemAndGetComponent<Party_MyPartyHistoryItemVC>();
            itemGo.SetData(i + 1, list[i]);
        }
    }
}
