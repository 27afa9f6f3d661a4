/*
 * Requests the yamen ranking from the server each time the panel is enabled. On a successful reply
 * it sets Isrank from the shared component's cross-server flag. It then rebuilds the list with one
 * RankEntryVC per ranking entry and fills the separate myEntry from the reply's extension.
 */
using UnityEngine;
using M4u;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class YamenRankVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;
    public RankEntryVC myEntry;
    public M4uProperty<bool> isrank = new M4uProperty<bool>();
    public bool Isrank
    {
        get { return isrank.Value; }
        set { isrank.Value = value; }
    }

    public void OnEnable()
    {
        GetRankFromServer();
    }

    void GetRankFromServer()
    {
        // Only a successful reply reaches SetData; a failed one leaves the ranking as it was.
        YamenHandler h = new YamenHandler(YamenHandler.Module.rank, string.Empty, string.Empty, string.Empty, string.Empty, (bool success, System.Object retBody) =>
        {
            if (success)
            {
                SetData((YamenHandler.class_RetBody_Rank_hx)retBody);
            }
        });

        h.func_Send_hx();
    }

    private void SetData(YamenHandler.class_RetBody_Rank_hx ret)
    {
        // Isrank is true only when the shared yamen component is in KF mode.
        if (CommonObjects.Inst.yamen.Component.kf == YamenKF.KF)
        {
            Isrank = true;
        }
        else
        {
            Isrank = false;
        }

        // Clears the previous rows so that repeated enables do not stack entries.
        alloter.ResetAllItems();
        foreach (var rank in ret.rank)
        {
            GameObject entryRootGameObject = alloter.MakeNewItem();
            RankEntryVC vc = entryRootGameObject.GetComponent<RankEntryVC>();
            vc.SetData(rank);
        }
        // The separate entry outside the list is filled from the reply's extension field rather
        // than from the rank list.
        myEntry.SetData(ret.extension);
    }
}
