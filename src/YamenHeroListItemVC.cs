/*
 * One hero row in the hero picker. It holds a lazily created HeroVM, the mode label and a usable
 * flag. The Fight button forwards the row's hero id to the shared hero list's OnClick_ChooseHero.
 */
using UnityEngine;
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenHeroListItemVC : M4uContextMonoBehaviour
{
    public M4uProperty<bool> usable = new M4uProperty<bool>();

    M4uProperty<string> modeName = new M4uProperty<string>();

    public HeroVM Hero { get; set; }
    
    public bool Usable
    {
        get { return usable.Value; }
        set { usable.Value = value; }
    }

    public string ModeName
    {
        get { return modeName.Value; }
        set
        {
            modeName.Value = value;
        }
    }

    string restoreItem;

    bool inited = false;

    /// <summary>
    /// Both Awake and SetData call this, so the HeroVM exists whichever one runs first and is
    /// created only once.
    /// </summary>
    private void TryInit()
    {
        if (inited == false)
        {
            inited = true;
            this.Hero = new HeroVM(string.Empty);
        }
    }

    void Awake()
    {
        this.TryInit();
    }

    string heroId;

    public void SetData(string _modeName, string _heroId, bool _usable)
    {
        this.TryInit();
        this.ModeName = _modeName;
        this.heroId = _heroId;
        // The shared HeroVM is reloaded on each call, so reusing a row simply rebinds it to the
        // new hero.
        this.Hero.SetData(this.heroId);
        this.Usable = _usable;
    }

    public void OnClick_Fight()
    {
        CommonObjects.Inst.yamen.Component.heroList.OnClick_ChooseHero(this.heroId);
    }
}
