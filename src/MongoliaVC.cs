/*
 * Runs one side of a boss fight. It gives BossFightVC the boss built from the record's PlotMap
 * wave and hp, picks a default hero, sends the battle request and turns the server reply into
 * damage, a FightResult and a reward list. OnEnable hands this object to fight through SetData and
 * starts the fight only when RecordManager.rec exists. OnClick_Fight's callback stores fightResult
 * and reward and then calls fight.handleFightResult. FightAnimEnd reads those two fields, so it
 * depends on a battle reply having arrived first. Hero eligibility comes from the
 * PlotMap.battleOut status map, and restoreHero asks the server to restore a hero before
 * refreshing the shared hero list.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class MongoliaVC : M4u.M4uContextMonoBehaviour, BossFightInterface
{
    /// <summary>
    /// Each of these five M4uProperty fields holds a bindable value, and the matching C# property
    /// below only reads or writes its Value.
    /// </summary>
    public M4u.M4uProperty<string> lastBossName = new M4u.M4uProperty<string>();
    public M4u.M4uProperty<string> bossName = new M4u.M4uProperty<string>();
    public M4u.M4uProperty<long> damage = new M4u.M4uProperty<long>();
    public M4u.M4uProperty<int> addScore = new M4u.M4uProperty<int>();
    public M4u.M4uProperty<int> addIntegral = new M4u.M4uProperty<int>();

    public string LastBossName
    {
        get { return lastBossName.Value; }
        set { lastBossName.Value = value; }
    }

    public string BossName
    {
        get { return bossName.Value; }
        set { bossName.Value = value; }
    }

    public long Damage
    {
        get { return damage.Value; }
        set { damage.Value = value; }
    }

    public int AddScore
    {
        get { return addScore.Value; }
        set { addScore.Value = value; }
    }

    public int AddIntegral
    {
        get { return addIntegral.Value; }
        set { addIntegral.Value = value; }
    }

    public BossFightVC fight;
    public GameObject winWindow;
    public GameObject loseWindow;
    public MongoliaLogVC logWindow;

    private bool inited = false;

    private BossFightVC.FightResult fightResult;
    private class_RewardRet_hx reward;
    public UIItemAlloter rewardAlloter;


    public void SetLog(PlotHandler.RetBody_Mongolia_Log _log)
    {
        logWindow.SetData(_log);
    }

    void TryInit()
    {
        if (inited)
            return;
        inited = true;
    }

    private void OnEnable()
    {
        TryInit();

        // Without a loaded record, the fight panel is neither handed this object nor initialised.
        // The win and lose windows are hidden either way, so a panel left over from an earlier
        // result does not show when the view is enabled again.
        if (RecordManager.rec != null)
        {
            fight.SetData(this);
            fight.InitFight();

            this.fight.gameObject.SetActive(true);
        }
        this.winWindow.SetActive(false);
        this.loseWindow.SetActive(false);
    }


    /// <summary>
    /// Name, icon and max HP come from the config row for the current wave, but current HP comes
    /// from the record, so the bar shows the boss's remaining health. It also stores the name in
    /// BossName, which OnClick_Fight later copies into LastBossName.
    /// </summary>
    public BossFightVC.BossInfo GetBossInfo()
    {
        BossFightVC.BossInfo bossInfo = new BossFightVC.BossInfo();
        var entry = ConfigManager.Inst.config_PlotNoonTable.FindWave(RecordManager.rec.PlotMap.wave);
        bossInfo.name = entry.name;
        bossInfo.texture = entry.iconTexture;
        bossInfo.maxHP = entry.hp;
        bossInfo.hp = RecordManager.rec.PlotMap.hp;
        bossInfo.hpSliderStyle = TextSlider.Style.IntFraction;
        BossName = bossInfo.name;
        return bossInfo;
    }

    /// <summary>
    /// Among usable heroes, this prefers the weakest one whose fightPower is at least the boss's
    /// current hp, and otherwise the strongest. Example: with boss hp 500 and usable heroes at 300,
    /// 600 and 900, it returns the 600 hero. With boss hp 1000 none qualifies, so it returns the
    /// 900 hero. On ties the first hero met in map order is kept, and with no usable hero the
    /// result is String.Empty.
    /// </summary>
    public string DefaultHero()
    {
        var result = String.Empty;
        class_Record_Hero_hx strongestHero = null;
        var minDieChoice = String.Empty;
        class_Record_Hero_hx minDieHero = null;
        foreach (var kv in RecordManager.rec.heroMap)
        {
            if (checkHeroUsable(kv.Key))
            {
                if (kv.Value.fightPower >= RecordManager.rec.PlotMap.hp)
                {
                    if (minDieHero == null || minDieHero.fightPower > kv.Value.fightPower)
                    {
                        minDieHero = kv.Value;
                        minDieChoice = kv.Key;
                    }
                }
                if (strongestHero == null || kv.Value.fightPower > strongestHero.fightPower)
                {
                    result = kv.Key;
                    strongestHero = kv.Value;
                }
            }
        }
        
        // An empty minDieChoice means no usable hero reached the boss hp, so the strongest hero is
        // the fallback.
        if (minDieChoice != String.Empty)
        {
            return minDieChoice;
        }
        return result;
    }
    public void OnClick_Fight(string _heroId)
    {
        // This is captured before the request so the callback can compute damage as the drop in
        // hp. For example, 1000 before and 650 after gives a Damage of 350.
        var hpBefore = RecordManager.rec.PlotMap.hp;

        var handler = new PlotHandler(PlotHandler.Module.MGJ, PlotHandler.Exc.battle, _heroId, String.Empty, delegate(bool success, object retBody)
        {
            if (success)
            {
                var body = (PlotHandler.RetBody_Mongolia_Battle)retBody;
                // A win is decided by comparing the reply code with the string form of
                // RET_BATTLE_SUCCESS. A win records 0 remaining hp and a loss records the server's
                // hp.
                var win = body.code == ((int)SERVER_RET.RET_BATTLE_SUCCESS).ToString();
                Damage = hpBefore - body.record.Plotmap.hp;
                fightResult = new BossFightVC.FightResult(win, (win ? 0 : body.record.Plotmap.hp), Damage);
                // LastBossName keeps the boss that was just fought, because BossName is
                // overwritten the next time GetBossInfo runs.
                LastBossName = BossName;
                // A fresh reward object is made for each reply. Copper and props are filled, and
                // AddScore and AddIntegral updated, only when body.add is present. Without it the
                // reward stays empty and the previous score values remain.
                reward = new class_RewardRet_hx();
                if (body.add != null)
                {
                    reward.resource.Add("copper", body.add.copper);
                    if (body.props != null)
                    {
                        foreach (var kv in body.props)
                        {
                            reward.props.Add(kv.Key, kv.Value);
                        }
                    }
                    AddScore = body.add.score;
                    AddIntegral = body.add.integral;
                }

                this.fight.handleFightResult(fightResult);
            }
        });
        handler.func_Send_hx();
    }

    /// <summary>
    /// This takes a free pooled slot from rewardAlloter, and when none is available the item is not
    /// shown. The count is narrowed to int for ItemVC.SetData.
    /// </summary>
    void MakeReward(string itemId, long itemNumber)
    {
        var go = rewardAlloter.FindAvailableItem();
        if (go != null)
        {
            go.SetActive(true);
            var item = go.GetComponent<ItemVC>();
            if (item != null)
            {
                item.SetData(itemId, (int)itemNumber);
            }
        }

    }

    /// <summary>
    /// The slots are cleared first, then props are placed before resources such as copper.
    /// </summary>
    void MakeRewardList(class_RewardRet_hx reward)
    {
        rewardAlloter.ResetAllItems();
        foreach (var rp in reward.props)
        {
            MakeReward(rp.Key, rp.Value);
        }
        foreach (var rc in reward.resource)
        {
            MakeReward(rc.Key, rc.Value);
        }
    }

    /// <summary>
    /// Both branches read the fightResult stored by the battle callback. On a win this fills and
    /// shows the reward window and runs InitFight on the fight panel again. On a loss it only shows
    /// the lose window.
    /// </summary>
    public void FightAnimEnd()
    {
        if (fightResult.win)
        {
            MakeRewardList(reward);
            this.winWindow.SetActive(true);
            this.fight.InitFight();
        }
        else
        {
            this.loseWindow.SetActive(true);
        }
    }


    /// <summary>
    /// A hero's status comes from battleOut and is 0 for heroes not listed. Statuses 0 and 2 count
    /// as usable, 1 counts as restorable, and any other value counts as neither.
    /// </summary>
    public bool checkHeroUsable(string heroId)
    {
        int heroStatus = GetHeroStatus(heroId);
        return heroStatus == 0 || heroStatus == 2;
    }

    public bool checkHeroRestorable(string heroId)
    {
        return GetHeroStatus(heroId) == 1;
    }


    private int GetHeroStatus(string heroId)
    {
        var status = 0;
        if (RecordManager.rec.PlotMap.battleOut.ContainsKey(heroId))
        {
            status = RecordManager.rec.PlotMap.battleOut[heroId];
        }

        return status;
    }
    /// <summary>
    /// On success only the shared battle hero list is refreshed, because this class keeps no hero
    /// state of its own.
    /// </summary>
    public void restoreHero(string heroid)
    {
        var handler = new PlotHandler(PlotHandler.Module.MGJ, PlotHandler.Exc.restore, heroid, String.Empty, delegate(bool success, object retBody)
        {
            if (success)
            {
                CommonObjects.Inst.battleHerolist.Component.RefreshList();
            }
        });
        handler.func_Send_hx();
    }
}
