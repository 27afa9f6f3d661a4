/*
 * Cross-server rank and reward panel in Person or Union form, picked by type. On enable SetData
 * reads the player's gvg record into Kftype and, once the event has ended, marks the union state
 * and its area. It also sets RewardRankNumber, rebuilds the reward cards and refreshes MyRank.
 * Refresh stays subscribed to record changes while the panel is enabled. The reward button sends a
 * person or union reward request and plays the riser with the reply.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using M4u;
using System;

public class YamenKFRankVC : M4uContextMonoBehaviour
{

    /// <summary>
    /// Get means joined and claimed, Noget means joined but not claimed, and Nojoin means not
    /// joined.
    /// </summary>
    public enum KFType
    {
        Get,
        Noget,
        Nojoin
    }
    public UIItemAlloter alloter;
    public RewardRiser rewardRiser;

    public enum EType
    {
        Person,
        Union
    }

    /// <summary>
    /// Read by SetData, RefreshRewardList and OnClick_GetReward, so it must be set before the panel
    /// is enabled.
    /// </summary>
    public EType type;

    M4uProperty<string> countDown = new M4uProperty<string>();

    M4uProperty<int> rewardRankNumber = new M4uProperty<int>();

    M4uProperty<string> myRank = new M4uProperty<string>();

    M4uProperty<string> qu = new M4uProperty<string>();
    M4uProperty<string> area = new M4uProperty<string>();
	M4uProperty<bool> isunion = new M4uProperty<bool>();
	M4uProperty<KFType> kftype = new M4uProperty<KFType>();
    public KFType Kftype
    {
        get { return kftype.Value; }
        set { kftype.Value = value; }
    }
    public bool Isunion
    {
        get { return isunion.Value; }
        set { isunion.Value = value; }
    }

    public string CountDown
    {
		get { return countDown.Value; }
		set
		{
			countDown.Value = value;
		}
    }

    public int RewardRankNumber
    {
        get { return rewardRankNumber.Value; }
        set { rewardRankNumber.Value = value; }
    }

    public string MyRank
    {
        get { return myRank.Value; }
        set { myRank.Value = value; }
    }

    public string Qu
    {
        get { return qu.Value; }
        set { qu.Value = value; }
    }
    public string Area
    {
        get { return area.Value; }
        set { area.Value = value; }
    }

    RankHandler.RetBody_Get rankInfo;

    public void SetData()
    {
        // Reads playerRecord.gvgMap.gvg without null checks, so the gvg record must already be
        // present.
        if (RecordManager.Inst.playerRecord.gvgMap.gvg.join)
        {
            if (RecordManager.Inst.playerRecord.gvgMap.gvg.get)
            {
                this.Kftype = KFType.Get;
            }
            else
            {
                this.Kftype = KFType.Noget;
            }
        }
        else
        {
            this.Kftype = KFType.Nojoin;
        }

        // Time left is the event end minus the simulated server time; zero or less counts as
        // ended.
        long stamp = RecordManager.Inst.playerRecord.gvgMap.gvg.end - NetConfigManager.Inst.SimServerTime;
        // The union area is set once the event has ended (no time left on the server clock). id is
        // split on ':' and the side with the higher score is picked; on a tie the second side is
        // picked. This needs at least two parts in id and at least two scores.
        if (stamp <= 0)
        {
            // Nothing here sets it back to false, so once true it stays true for this component.
            this.Isunion = true;
            string[] str = RecordManager.rec.gvgMap.gvg.id.Split(':');
            if (RecordManager.rec.gvgMap.gvg.score[0] > RecordManager.rec.gvgMap.gvg.score[1])
            {
                this.Area = str[0];
            }
            else
            {
                this.Area = str[1];
            }
        }
		// Person gives 1 and Union gives 2; RefreshRewardList works out the same choice on its
		// own.
		if (type==EType.Person) {
            this.RewardRankNumber = 1;
		}
		else if (type == EType.Union) {
            this.RewardRankNumber = 2;
            
		}
        this.RefreshRewardList();
        UpdateCountDown();
        
        Refresh();
    }

    void OnEnable()
    {
            this.SetData();
        // Subscribed after the first SetData, and the OnDisable removal keeps it to one
        // subscription per enabled period.
        RecordManager.Inst.onRecordChange += this.Refresh;
    }

    void OnDisable()
    {
        RecordManager.Inst.onRecordChange -= this.Refresh;
    }

    void Update()
    {
        this.UpdateCountDown();
    }


    void UpdateCountDown()
    {
    }

    void RefreshRewardList()
    {
        // Person lists config entries with a non-null rank, and Union lists entries whose result
        // is not zero; entries that match neither are skipped.
        int p = type==EType.Person?1:2;
        this.alloter.ResetAllItems();
        class_Config_YamenRankList_hx.class_Entry_hx[] array = ConfigManager.Inst.config_YamenRankList.array;
        foreach (var v in array)
        {
            if (p == 1 && v.rank != null)
            {
                ActivityDetailRewardCardVC card = alloter.MakeNewItemAndGetComponent<ActivityDetailRewardCardVC>();
                card.SetData(v);
            }
            else if (p == 2 && v.result!=0)
            {
                ActivityDetailRewardCardVC card = alloter.MakeNewItemAndGetComponent<ActivityDetailRewardCardVC>();
                card.SetData(v);
            }
        }
    }

    public void OnClick_Ranking()
    {
        GetFullRanking();
    }

    void GetFullRanking()
    {
        // Opens the shared full-ranking panel.
        CommonObjects.Inst.yamen.Component.rank.gameObject.SetActive(true);
    }

    void Refresh()
    {
        // With index fixed at -1 the range check fails, so MyRank becomes "1000+". A value from 0
        // to 999 would show index plus one, for example 0 would show "1".
        int index = -1;

		if (index >= 0 && index <1000)
		{
			this.MyRank = (index + 1).ToString();
		}
		else
		{
			this.MyRank = "1000+";
		}
    }

    void ShowRanking()
    {
    }

    public void OnClick_GetReward()
    {
		// The reward module follows type: personreward for Person, unionreward for Union.
		YamenHandler.Module module = this.type == EType.Person ? YamenHandler.Module.personreward : YamenHandler.Module.unionreward;

		new YamenHandler(module, string.Empty, string.Empty, string.Empty, string.Empty, (bool success, object retBody) =>
		{
			if (success)
			{
				YamenHandler.class_RetBody_Rankreward_hx ret = (YamenHandler.class_RetBody_Rankreward_hx)retBody;
                // Old riser items are cleared before the returned rewards are added and the riser
                // plays.
                this.rewardRiser.ClearItems();
				this.rewardRiser.AddThings(ret.reward);
                this.rewardRiser.Rise();
			}
		}).func_Send_hx();
    }
}
