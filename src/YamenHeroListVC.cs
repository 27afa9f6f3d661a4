/*
 * Hero picker shared by the challenge, hunt and revenge flows. A caller first calls SetData with a
 * mode, a target name and a callback, then activates the panel. OnEnable collects heroes of level
 * 60 or higher, sorts them and builds rows. Choosing a hero requires the mode's consumable: a
 * confirmation dialog runs, then the stored callback gets the hero id and the panel hides. The
 * sort button flips the order and rebuilds.
 */
using System.Collections.Generic;
using UnityEngine;
using M4u;

/// <summary>
/// 擂台选英雄面板
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenHeroListVC : M4uContextMonoBehaviour
{
    /// <summary>
    /// Receives the id of the hero confirmed in OnClick_ChooseHero.
    /// </summary>
    public delegate void ChosenHeroDelegate(string heroId);

    public UIItemAlloter itemAlloter;

    /// <summary>
    /// Starts false in TryInit, so the first listing is descending by talentSn.
    /// </summary>
    M4uProperty<bool> ascSort = new M4uProperty<bool>();

    M4uProperty<string> targetPlayerName = new M4uProperty<string>();

    public ItemVM Consumable { get; set; }

    public bool AscSort
    {
        get { return ascSort.Value; }
        set { ascSort.Value = value; }
    }

    public string TargetPlayerName
    {
        get { return targetPlayerName.Value; }
        set { targetPlayerName.Value = value; }
    }

    M4uProperty<string> modeName = new M4uProperty<string>();
    
    M4uProperty<YamenMode> mode = new M4uProperty<YamenMode>();

    public string ModeName
    {
        get { return modeName.Value; }
        set
        {
            modeName.Value = value;
        }
    }

    public YamenMode Mode
    {
        get { return mode.Value; }
        set
        {
            this.mode.Value = value;
        }
    }

    bool inited = false;

    /// <summary>
    /// Called from Awake, OnEnable and SetData, because SetData can run on an inactive panel before
    /// Awake; the flag keeps Consumable from being recreated.
    /// </summary>
    private void TryInit()
    {
        if (inited == false)
        {
            inited = true;
            this.AscSort = false;
            this.Consumable = new ItemVM();
        }
    }

    void Awake()
    {
        this.TryInit();
    }

    void OnEnable()
    {
        this.TryInit();

        this.SetHeroes();
        this.RefreshList();
    }

    ChosenHeroDelegate chosenhero;

    public void SetData(YamenMode _mode, string _targetPlayerName, ChosenHeroDelegate _del)
    {
        this.TryInit();
        this.Mode = _mode;
        this.TargetPlayerName = _targetPlayerName;
        this.chosenhero = _del;
        this.SetConsumable();
        this.SetModeName();
    }

    /// <summary>
    /// FuChou uses the same config key as TiaoZhan. Any other mode leaves Consumable holding the
    /// item from the previous call.
    /// </summary>
    void SetConsumable()
    {
        string configKey = string.Empty;

        if (this.Mode == YamenMode.TiaoZhan)
        {
            configKey = "DF_YAMEN_TZ_PROPS";
        }
        else if (this.Mode == YamenMode.ZhuiSha)
        {
            configKey = "DF_YAMEN_ZS_PROPS";
        }
        else if (this.Mode == YamenMode.FuChou)
        {
            configKey = "DF_YAMEN_TZ_PROPS";
        }

        if (configKey != string.Empty)
        {
            string itemId = ConstantConfigManager.Inst.GetValue<string>(configKey);
            Consumable.SetData(itemId);
        }
    }

    /// <summary>
    /// Any other mode keeps the previous ModeName.
    /// </summary>
    void SetModeName()
    {
        if (this.Mode == YamenMode.TiaoZhan)
        {
            this.ModeName = "挑战";
        }
        else if (this.Mode == YamenMode.ZhuiSha)
        {
            this.ModeName = "追杀";
        }
        else if (this.Mode == YamenMode.FuChou)
        {
            this.ModeName = "复仇";
        }
    }

    void SortHeroes(bool asc)
    {
        if (asc)
        {
            heroes.Sort(this.CompareVM_Asc);
        }
        else
        {
            heroes.Sort(this.CompareVM_Dec);
        }
    }

    /// <summary>
    /// In KF mode the gvg record's dareMap is checked, otherwise the yamen record's; if the map is
    /// missing, the hero counts as usable.
    /// </summary>
    bool IsHeroUsable(string heroId)
    {
        if (CommonObjects.Inst.yamen.Component.kf == YamenKF.KF)
        {
            // 如果此英雄在本次活动刚挑战失败过，置为不可用
            if (RecordManager.rec.gvgMap != null && RecordManager.rec.gvgMap.dareMap != null)
            {
                if (RecordManager.rec.gvgMap.dareMap.Contains(heroId))
                {
                    return false;
                }
            }
        }
        else
        {
            // 如果此英雄在本次活动刚挑战失败过，置为不可用
            if (RecordManager.rec.yamenMap != null && RecordManager.rec.yamenMap.dareMap != null)
            {
                if (RecordManager.rec.yamenMap.dareMap.Contains(heroId))
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Usable heroes always come before unusable ones, whatever the order. Ties are then broken by
    /// talentSn. For example, two usable heroes with talentSn 5 and 3 and asc false give -1, so 5
    /// comes first; with asc true, 3 comes first.
    /// </summary>
    int CompareVM(string h1, string h2, bool asc)
    {
        var hero1 = RecordManager.Inst.func_FindHeroRecord_hx(h1);
        var hero2 = RecordManager.Inst.func_FindHeroRecord_hx(h2);

        bool useable1 = this.IsHeroUsable(h1);
        bool useable2 = this.IsHeroUsable(h2);

        if (useable1 && useable2 == false)
        {
            return -1;
        }

        if (useable1 == false && useable2)
        {
            return 1;
        }

        if (hero1.talentSn > hero2.talentSn)
        {
            return asc ? 1 : -1;
        }

        if (hero1.talentSn < hero2.talentSn)
        {
            return asc ? -1 : 1;
        }

        return 0;
    }

    int CompareVM_Asc(string h1, string h2)
    {
        return this.CompareVM(h1, h2, true);
    }

    int CompareVM_Dec(string h1, string h2)
    {
        return this.CompareVM(h1, h2, false);
    }

    /// <summary>
    /// Holds the hero ids that SetHeroes kept, in display order; RefreshList builds one row per
    /// entry.
    /// </summary>
    public List<string> heroes = new List<string>();
    
    /// <summary>
    /// Without a player record the list is not cleared, so the previous heroes stay.
    /// </summary>
    void SetHeroes()
    {
        if (RecordManager.Inst.playerRecord == null)
        {
            return;
        }

        this.heroes.Clear();

        Dictionary<string, class_Record_Hero_hx> map = RecordManager.Inst.playerRecord.heroMap;
        foreach (var h in map)
        {
            class_Record_Hero_hx heroRecord = RecordManager.Inst.func_FindHeroRecord_hx(h.Key);
            // Heroes with no record, or below level 60, are left out; this also means CompareVM
            // only ever sees ids that have records.
            if (heroRecord != null && heroRecord.level >= 60)
            {
                this.heroes.Add(h.Key);
            }
        }

        this.SortHeroes(this.AscSort);
    }

    /// <summary>
    /// Each row gets the current ModeName and usability, so SetData must run before this for the
    /// labels to match the mode.
    /// </summary>
    public void RefreshList()
    {
        this.itemAlloter.ResetAllItems();

        for (int i = 0; i < this.heroes.Count; i++)
        {
            GameObject itemGo = this.itemAlloter.MakeNewItem();
            YamenHeroListItemVC item = itemGo.GetComponent<YamenHeroListItemVC>();
            // A made item without the row component stays allocated but is not filled.
            if (item != null)
            {
                item.SetData(this.ModeName, this.heroes[i], this.IsHeroUsable(this.heroes[i]));
            }  
        }
    }

    public void OnClick_Sort()
    {
        this.AscSort = !this.AscSort;
        this.SetHeroes();
        this.RefreshList();
    }

    public void OnClick_ChooseHero(string heroId)
    {
        // Only an inventory count above zero is checked here; the dialog handles the actual use of
        // the item.
        if (this.Consumable.InventoryNumber > 0)
        {
            UseItemSingleVC.Show(this.Consumable.itemId, this.ModeName, (bool yes, int useNumber) =>
            {
                if (yes)
                {
                    // The callback runs before the panel hides, and only when the dialog is
                    // confirmed.
                    this.chosenhero(heroId);
                    this.gameObject.SetActive(false);
                }
            });
        }
        else
        {
            // Shows the consumable's name followed by the "not enough" text.
            MessageVC.Show(string.Format("{0}不足", this.Consumable.Name));
        }
    }
}
