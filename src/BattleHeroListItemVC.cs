using M4u;
using XLua;

/// <summary>
/// One hero of the battle hero list ("Hero.Name", ...): it may be chosen while usable and restored
/// while fallen.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class BattleHeroListItemVC : M4uContextMonoBehaviour
{
	M4uProperty<bool> usable = new M4uProperty<bool>();
	public bool Usable { get { return usable.Value; } set { usable.Value = value; } }

	M4uProperty<bool> restorable = new M4uProperty<bool>();
	public bool Restorable { get { return restorable.Value; } set { restorable.Value = value; } }

	public HeroVM Hero { get; set; }

	public void SetData(string _heroId, bool _usable, bool _restorable)
	{
		if (Hero == null)
		{
			Hero = new HeroVM();
		}
		Hero.SetData(_heroId);
		Usable = _usable;
		Restorable = _restorable;
	}

	public void OnClick_Choose()
	{
		CommonObjects.Inst.battleHerolist.Component.OnClick_ChooseHero(Hero.heroId);
	}

	public void OnClick_Restore()
	{
		CommonObjects.Inst.battleHerolist.Component.OnClick_RestoreHero(Hero.heroId);
	}
}
