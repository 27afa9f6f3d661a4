/*
 * Fills a hero's bindable fields from two sources in one call. Name and pictures come from the
 * hero table through ConfigManager, and level and stats come from the player's hero record through
 * RecordManager. SetData is the only entry point: the id constructor uses it, and it can be called
 * again to show another hero. Every property is written on each call, so nothing from a previous
 * hero remains.
 */
using M4u;
using UnityEngine;
using XLua;

/// <summary>
/// View model of one hero, bound as "Hero.Name", "Hero.Level", ...: names and pictures from the
/// hero table, level and growth from the player's hero record (zero for a hero the player lacks).
/// </summary>
[Hotfix]
public class HeroVM : M4uContext
{
    /// <summary>
    /// The id last passed to SetData; empty for a view built without an id.
    /// </summary>
    public string heroId = string.Empty;

    private M4uProperty<string> name = new M4uProperty<string>();
    private M4uProperty<Sprite> drawTexture = new M4uProperty<Sprite>();
    private M4uProperty<Sprite> iconTexture = new M4uProperty<Sprite>();
    private M4uProperty<int> level = new M4uProperty<int>();
    private M4uProperty<long> power = new M4uProperty<long>();
    private M4uProperty<long> force = new M4uProperty<long>();
    private M4uProperty<long> intelligence = new M4uProperty<long>();
    private M4uProperty<int> bookExp = new M4uProperty<int>();
    private M4uProperty<int> skillExp = new M4uProperty<int>();

    public string Name
    {
        get { return name.Value; }
        set { name.Value = value; }
    }

    public Sprite DrawTexture
    {
        get { return drawTexture.Value; }
        set { drawTexture.Value = value; }
    }

    public Sprite IconTexture
    {
        get { return iconTexture.Value; }
        set { iconTexture.Value = value; }
    }

    public int Level
    {
        get { return level.Value; }
        set { level.Value = value; }
    }

    public long Power
    {
        get { return power.Value; }
        set { power.Value = value; }
    }

    public long Force
    {
        get { return force.Value; }
        set { force.Value = value; }
    }

    public long Intelligence
    {
        get { return intelligence.Value; }
        set { intelligence.Value = value; }
    }

    public int BookExp
    {
        get { return bookExp.Value; }
        set { bookExp.Value = value; }
    }

    public int SkillExp
    {
        get { return skillExp.Value; }
        set { skillExp.Value = value; }
    }

    /// <summary>
    /// Leaves every property at its default until SetData is called.
    /// </summary>
    public HeroVM()
    {
    }

    public HeroVM(string _heroId)
    {
        SetData(_heroId);
    }

    /// <summary>
    /// An empty or unknown id clears the view.
    /// </summary>
    public void SetData(string _heroId)
    {
        heroId = _heroId;
        // An empty or null id skips the table search. That case, or an id not in the table, blanks
        // the name and both sprites.
        Config_HeroEntry cfg = string.IsNullOrEmpty(heroId) ? null : ConfigManager.Inst.FindHero(heroId);
        Name = cfg != null ? cfg.member_name : string.Empty;
        DrawTexture = cfg != null ? cfg.drawTexture : null;
        IconTexture = cfg != null ? cfg.iconTexture : null;

        // This lookup is separate from the table lookup. A hero that is in the table but not owned
        // by the player shows its name and art with every number at zero.
        class_Record_Hero_hx rec = RecordManager.Inst.func_FindHeroRecord_hx(heroId);
        Level = rec != null ? rec.level : 0;
        Power = rec != null ? rec.fightPower : 0;
        Force = rec != null ? rec.force : 0;
        Intelligence = rec != null ? rec.intelligence : 0;
        BookExp = rec != null ? rec.bookExp : 0;
        SkillExp = rec != null ? rec.skillExp : 0;
    }
}
