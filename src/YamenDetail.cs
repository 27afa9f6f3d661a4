/*
 * Rank-and-reward detail panel that exposes Rank and YMStatus as M4u bindings. On enable it shows
 * the player's reward bracket from the yamen reward config. SetData fills the reward list from
 * config entries. The reward button sends a reward request; on success it marks the reward as
 * received and plays the rewardRiser animation with the returned items.
 */
using UnityEngine;
using M4u;
using UnityEngine.UI;

public class YamenDetail : M4uContextMonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to whichever instance woke last.
    /// </summary>
    public static YamenDetail Inst;
    public UIItemAlloter alloter;
    public RewardRiser rewardRiser;

    M4uProperty<string> rank = new M4uProperty<string>();
    /// <summary>
    /// Backs YMStatus; other code reads or writes it through the property, and here it changes only
    /// after a successful reward claim.
    /// </summary>
    M4uProperty<YamenStatus> yanmenStatus = new M4uProperty<YamenStatus>();

    public string Rank
    {
        get { return rank.Value; }
        set { rank.Value = value; }
    }

    public YamenStatus YMStatus
    {
        get { return yanmenStatus.Value; }
        set { yanmenStatus.Value = value; }
    }

    void Awake()
    {
        Inst = this;
    }

    void OnEnable()
    {
        // A player with no id, or with one in no bracket, gets the fixed text "1000+".
        class_Config_Yamen_hx.class_Entry_hx originRank = ConfigManager.Inst.config_YamenReward.FindYamenId(RecordManager.Inst.playerRecord.id);
        if (originRank != null)
        {
            this.SetRank(originRank);
        }
        else
        {
            Rank = "1000+";
        }

        // If no riser is assigned in the inspector, the child named "RewardRiser" is looked up
        // once on enable.
        if (rewardRiser == null)
        {
            rewardRiser = this.transform.Find("RewardRiser").GetComponent<RewardRiser>();
        }
    }
    
    /// <summary>
    /// Existing items are reset first, so repeated calls rebuild the list instead of appending to
    /// it.
    /// </summary>
    public void SetData(class_Config_Yamen_hx _cfg)
    {
        this.alloter.ResetAllItems();
         
        foreach (var a in _cfg.array)
        {
            GameObject itemGo = this.alloter.MakeNewItem();
            YamenRewardVC item = itemGo.GetComponent<YamenRewardVC>();
            item.SetData(a);
        }
    }

    /// <summary>
    /// A one-place bracket shows a single number, for example 1 to 1 becomes "1"; a range such as 4
    /// to 10 becomes "4~10".
    /// </summary>
    public void SetRank(class_Config_Yamen_hx.class_Entry_hx originRank)
    {
        if (originRank.startRank == originRank.endRank)
        {
            Rank = originRank.startRank.ToString();
        }
        else
        {
            Rank = string.Format("{0}~{1}", originRank.startRank, originRank.endRank);
        }
    }

    public void OnClick_YamenGetReward()
    {
        new YamenHandler(YamenHandler.Module.reward, string.Empty, string.Empty, string.Empty, string.Empty, (bool success, object ret) =>
        {
            if (success)
            {
                YamenHandler.class_RetBody_Rankreward_hx retBody = (YamenHandler.class_RetBody_Rankreward_hx)ret;
                // The status is changed before the animation plays, so the bound view can reflect
                // the claim right away.
                YMStatus = YamenStatus.RewardReceived;
                this.rewardRiser.ClearItems();
                this.rewardRiser.AddThings(retBody.reward);
                this.rewardRiser.Rise();
            }
        }).func_Send_hx();
    }
}
