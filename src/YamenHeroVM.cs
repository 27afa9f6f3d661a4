/*
 * View model for one hero in a yamen fight. It binds name and drawing from the hero config and
 * combat figures from a record entry. The two SetData overloads map the normal yamen record and
 * the gvg record in the same way. If the config lookup finds no hero, only heroId changes and
 * every bound value keeps its previous content.
 */
using UnityEngine;
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenHeroVM : M4uContext
{
    public M4uProperty<int> baoji = new M4uProperty<int>();

    public M4uProperty<long> hp = new M4uProperty<long>();

    public M4uProperty<float> rate = new M4uProperty<float>();

    public M4uProperty<long> power = new M4uProperty<long>();

    public M4uProperty<long> less = new M4uProperty<long>();

    public M4uProperty<string> title = new M4uProperty<string>();

    public M4uProperty<Sprite> heroTexture = new M4uProperty<Sprite>();

    public M4uProperty<string> heroName = new M4uProperty<string>();

    /// <summary>
    /// Updated even when the config lookup fails, so it can point to a hero whose displayed data
    /// belongs to an earlier one.
    /// </summary>
    public string heroId = string.Empty;

    public int Baoji
    {
        get { return baoji.Value; }
        set { baoji.Value = value; }
    }

    public long Hp
    {
        get { return hp.Value; }
        set { hp.Value = value; }
    }

    public float Rate
    {
        get { return rate.Value; }
        set { rate.Value = value; }
    }

    public long Power
    {
        get { return power.Value; }
        set { power.Value = value; }
    }

    public long Less
    {
        get { return less.Value; }
        set { less.Value = value; }
    }

    public string Title
    {
        get { return title.Value; }
        set { title.Value = value; }
    }

    public Sprite HeroTexture
    {
        get { return heroTexture.Value; }
        set { heroTexture.Value = value; }
    }

    public string HeroName
    {
        get { return heroName.Value; }
        set { heroName.Value = value; }
    }

    public void SetData(string _heroId, class_Record_YamenMap_hx.class_YamenHero_hx rec)
    {
        this.heroId = _heroId;
        var cfg = ConfigManager.Inst.FindHero(this.heroId);
        if (cfg != null)
        {
            this.HeroName = cfg.member_name;
            this.HeroTexture = cfg.drawTexture;
            // The figures are copied from the record only after the config is found, so the record
            // is never read for an unknown hero.
            this.Baoji = rec.baoji;
            this.Hp = rec.hp;
            this.Rate = rec.rate;
            this.Power = rec.power;
            this.Less = rec.less;
            // The title name is computed from the record's levelLimit using the level limit table.
            this.Title = ConfigManager.Inst.config_LevelLimitTable.CalcTitleName(rec.levelLimit);
        }
    }

    /// <summary>
    /// Same mapping as the first overload, but for the gvg record's hero type.
    /// </summary>
    public void SetData(string _heroId, class_Record_gvgYamenMap_hx.class_YamenHero_hx rec)
    {
        this.heroId = _heroId;
        var cfg = ConfigManager.Inst.FindHero(this.heroId);
        if (cfg != null)
        {
            this.HeroName = cfg.member_name;
            this.HeroTexture = cfg.drawTexture;
            this.Baoji = rec.baoji;
            this.Hp = rec.hp;
            this.Rate = rec.rate;
            this.Power = rec.power;
            this.Less = rec.less;
            this.Title = ConfigManager.Inst.config_LevelLimitTable.CalcTitleName(rec.levelLimit);
        }
    }
}
