/*
 * Drives the promotion panel for the player's rank level. Awake creates a player view model and
 * subscribes to record changes. Each change, and each enable, refreshes that model and recomputes
 * the current and next level rows from the level table. The bonus text for a level is built as a
 * numbered list with one line per reward. Clicking promote sends a request only when the model's
 * experience reaches the next threshold; a successful reply shows the celebrate object, which
 * OnEnable hides again.
 */
using System.Collections.Generic;
using System;
using M4u;
using UnityEngine;
using XLua;
using Object = UnityEngine.Object;

[Hotfix (HotfixFlag.Stateless)]
public class PromotionVC : M4uContextMonoBehaviour
{
    public GameObject celebrate;
    public M4uProperty<string> currentLvBonus = new M4uProperty<string>();
    public M4uProperty<string> nextLvBonus = new M4uProperty<string>();
    public M4uProperty<string> nextLvName = new M4uProperty<string>();
    M4uProperty<bool> isLevelUpEnable = new M4uProperty<bool>();    
    M4uProperty<bool> isMaxTitle = new M4uProperty<bool>();

    public PlayerVM Player { get; set; }
    
    public string CurrentLvBonus
    {
        get { return currentLvBonus.Value; }
        set { currentLvBonus.Value = value; }
    }

    public string NextLvBonus
    {
        get { return nextLvBonus.Value; }
        set { nextLvBonus.Value = value; }
    }

    public string NextLvName
    {
        get { return nextLvName.Value; }
        set { nextLvName.Value = value; }
    }

    public bool IsLevelUpEnable
    {
        get { return isLevelUpEnable.Value; }
        set { isLevelUpEnable.Value = value; }
    }

    public bool IsMaxTitle {
        get { return isMaxTitle.Value; }
        set { isMaxTitle.Value = value; }
    }

    private void Awake()
    {
        Player = new PlayerVM();
        RecordManager.Inst.onRecordChange += OnChange;
    }

    void OnDestroy()
    {
        RecordManager.Inst.onRecordChange -= OnChange;
    }

    void OnEnable() {
        OnChange();
        celebrate.SetActive(false);
    }

    private void OnChange()
    {
        // The player model is refreshed before the null check, so it updates even when there is no
        // player record yet.
        Player.OnChange();

        if (RecordManager.Inst.playerRecord == null) {
            return;
        }

        int oldLevel = RecordManager.Inst.playerRecord.guanzhiLevel;
        int maxLevel = ConfigManager.Inst.config_PlayerLevelTable.maxPlayerLevel;
        // At the top level newLevel stays equal to oldLevel, so the next-level name and bonus show
        // the current level's entry and newTable is not null.
        int newLevel = maxLevel;
        if (oldLevel < maxLevel) {
            newLevel = oldLevel + 1;
        }

        var oldTable = ConfigManager.Inst.FindPlayerLevel(oldLevel);
        var newTable = ConfigManager.Inst.FindPlayerLevel(newLevel);

        IsMaxTitle = RecordManager.rec.guanzhiLevel >= ConfigManager.Inst.config_PlayerLevelTable.maxPlayerLevel;
        CurrentLvBonus = MakeGuanzhiBonusText(oldTable);
        if (null != newTable)
        {
            NextLvName = newTable.level_name;
            NextLvBonus = MakeGuanzhiBonusText(newTable);
            // Promotion is offered once experience reaches the current level's next_exp threshold.
            IsLevelUpEnable = RecordManager.rec.guanzhiExp >= oldTable.next_exp;
        } else {
            IsLevelUpEnable = false;
        }
    }

    public void OnClick_Promotion()
    {
        // Compares the values the player model loaded in its last OnChange, not the raw record.
        if (Player.GuanzhiExp >= Player.NextExp)
        {
            // The callback acts only on success; a failed reply shows nothing here.
            PromotionHandler promotionHandler = new PromotionHandler((bool success) => {
              if (success) {
                    MessageVC.Show("成功!");
                    celebrate.SetActive(true);
              }
            });
            promotionHandler.func_Send_hx();
            
        }
        else
        {
            MessageVC.Show(string.Format("{0}不足", TextRes.Get("ResName_GuanzhiExp")));
        }
    }

    string MakeGuanzhiBonusText(Config_PlayerLevelEntry cfg)
    {
        int index = 1;
        var bonusEntries = new List<string>();
        string str;
        // The hero-unlock line is left out for level 1 and for levels without heroes. Heroes
        // missing from the config are skipped, and if none are found the line is dropped and
        // numbering starts at the resource lines.
        if (cfg.heroList.Count > 0 && cfg.player_level != 1)
        {
            string heroNames = string.Empty;
            for (int i = 0; i < cfg.heroList.Count; ++i)
            {
                var hero = ConfigManager.Inst.FindHero(cfg.heroList[i]);
                if (null == hero) {
                    continue;
                }

                if (heroNames != string.Empty) {
                    heroNames += ", ";
                }
                // Example: two found heroes give their names joined as "A, B" after the unlock
                // prefix.
                heroNames += hero.member_name;
            }
            if (heroNames != string.Empty)
            {
                str = string.Format("解锁弟子-{0}", heroNames);
                AddString(ref bonusEntries, ref index, str);
            }
        }

        // The next four lines share the level's single getres_limit value; only the label differs.
        str = string.Format("{0}累积上限提升至{1}", TextRes.Get("manage_res1"), cfg.getres_limit);
        AddString(ref bonusEntries, ref index, str);
        str = string.Format("{0}累积上限提升至{1}", TextRes.Get("manage_res2"), cfg.getres_limit);
        AddString(ref bonusEntries, ref index, str);
        str = string.Format("{0}累积上限提升至{1}", TextRes.Get("manage_res3"), cfg.getres_limit);
        AddString(ref bonusEntries, ref index, str);
        str = string.Format("{0}累积上限提升至{1}", TextRes.Get("FunName_Affair", "事务"), cfg.getres_limit);
        AddString(ref bonusEntries, ref index, str);
        str = string.Format("每日{0}{1}{2}", TextRes.Get("FunName_Worship", "膜拜"), cfg.salary, TextRes.Get("ResName_Gold"));
        AddString(ref bonusEntries, ref index, str);
        
        // Example: with an unlock line the result has six entries numbered 1 to 6. Each entry ends
        // in a newline, so the text ends with a line break.
        return string.Concat(bonusEntries.ToArray());
    }

    /// <summary>
    /// Numbers an entry with the current id and then advances it, so the count carries across
    /// successive calls.
    /// </summary>
    private void AddString(ref List<string> bonusEntries, ref int id, string str)
    {
        bonusEntries.Add(string.Format("{0}. {1}\n", id, str));
        ++id;
    }

}
