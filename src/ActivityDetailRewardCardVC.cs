/*
 * Shows one rank bracket of a ranking reward list. It builds a title for a single rank or a rank
 * range, picks a color for ranks 1 to 3, and lays out reward items through UIItemAlloter. One
 * SetData overload takes a list of rank-list entries and gives each entry's rewards to the alloter
 * at the same index. The other takes a single YamenRankList entry, which carries either a rank
 * range or a win/lose result. MultipleJob tells the binding whether there is more than one entry
 * or reward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ActivityDetailRewardCardVC : M4uContextMonoBehaviour 
{
	/// <summary>
	/// The list form of SetData uses one alloter per entry, in order. The YamenRankList form fills
	/// only the first alloter.
	/// </summary>
	public UIItemAlloter [] alloters;

    /// <summary>
    /// SetColor uses these colors for start ranks 1, 2 and 3. Every other rank gets otherRankColor.
    /// </summary>
    public Color rank1Color = Color.red;
    public Color rank2Color = Color.yellow;
    public Color rank3Color = Color.green;
    public Color otherRankColor = Color.white;

    private List<class_Config_RankList_hx.class_Entry_hx> data;
    private class_Config_YamenRankList_hx.class_Entry_hx gvgdata;

    private M4uProperty<string> rankTitle = new M4uProperty<string>();
    public string RankTitle
    {
        get { return rankTitle.Value; }
        set { rankTitle.Value = value; }
    }

    private M4uProperty<bool> multipleJob = new M4uProperty<bool>();
    public bool MultipleJob
    {
        get { return multipleJob.Value; }
        set { multipleJob.Value = value; }
    }
    
    private M4uProperty<Color> rankColor = new M4uProperty<Color>();
    public Color RankColor
    {
        get { return rankColor.Value; }
        set { rankColor.Value = value; }
    }

    public void SetData(List<class_Config_RankList_hx.class_Entry_hx> _data)
    {
        data = _data;
        // The title and color come from the first entry only, so the list must hold at least one
        // entry. For example, startRank 4 and endRank 10 give a range title, while 1 and 1 give a
        // single-rank title.
        if (data[0].startRank == data[0].endRank)
        {
            RankTitle = string.Format("第{0}名", data[0].startRank);
        }
        else
        {
            RankTitle = string.Format("第{0}~{1}名", data[0].startRank, data[0].endRank);
        }

        MultipleJob = (data.Count > 1); 

        for (int i = 0; i < data.Count; i++)
		{
			// Entries beyond alloters.Length have no alloter, so their rewards are not shown.
			if (i < alloters.Length) 
			{
				 MakeRewardList (data [i], alloters [i]);
			}
		}

        SetColor(data[0].startRank);
    }

    public void SetData(class_Config_YamenRankList_hx.class_Entry_hx _data)
    {
        gvgdata = _data;
        // A non-empty rank string selects the rank title and color. Otherwise the title names the
        // winning side when result is 1 and the losing side for any other value, and RankColor
        // keeps its earlier value.
        if (!string.IsNullOrEmpty(gvgdata.rank))
        {
            if (gvgdata.startRank == gvgdata.endRank)
            {
                RankTitle = string.Format("第{0}名", gvgdata.startRank);
            }
            else
            {
                RankTitle = string.Format("第{0}~{1}名", gvgdata.startRank, gvgdata.endRank);
            }
            SetColor(gvgdata.startRank);
        }
        else
        {
            if (gvgdata.result == 1)
            {
                RankTitle = string.Format("战胜方");
            }
            else
            {
                RankTitle = string.Format("战败方");
            }
        }

        MultipleJob = (gvgdata.rewards.Count > 1);

        for (int i = 0; i < gvgdata.rewards.Count; i++)
		{
			MakeRewardList (_data, alloters[0]);
		}
    }

    void SetColor(int _rank)
    {
        if (_rank == 1)
        {
            RankColor = rank1Color;
        }
        else if (_rank == 2)
        {
            RankColor = rank2Color;
        }
        else if (_rank == 3)
        {
            RankColor = rank3Color;
        }
        else
        {
            RankColor = otherRankColor;
        }
    }

    /// <summary>
    /// Returns the alloter's earlier items to its pool, then claims one item per reward and fills
    /// it through its ItemVC. The alloter's prefab must carry an ItemVC.
    /// </summary>
    void MakeRewardList(class_Config_RankList_hx.class_Entry_hx _data, UIItemAlloter _alloter){
        _alloter.ResetAllItems ();
		for (var i = 0; i < _data.rewards.Count; i++) 
		{
			GameObject go = _alloter.MakeNewItem ();
			ItemVC vc = go.GetComponent<ItemVC> ();
			vc.SetData (_data.rewards[i]);
		}
	}

    /// <summary>
    /// Same steps as the rank-list overload, for a YamenRankList entry.
    /// </summary>
    void MakeRewardList(class_Config_YamenRankList_hx.class_Entry_hx _data, UIItemAlloter _alloter)
    {
        _alloter.ResetAllItems();
        for (var i = 0; i < _data.rewards.Count; i++)
        {
            GameObject go = _alloter.MakeNewItem();
            ItemVC vc = go.GetComponent<ItemVC>();
            vc.SetData(_data.rewards[i]);
        }
    }
}
