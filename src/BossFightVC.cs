using System.Collections;
using M4u;
using UnityEngine;
using XLua;

/// <summary>
/// Boss fight panel shared by the boss screens (e.g. MongoliaVC), which drive it through
/// BossFightInterface: InitFight shows the boss and the hero to send, the hero button opens the
/// hero list, the fight button asks the screen to fight, and handleFightResult plays the boss's hp
/// going down before telling the screen that the animation has ended.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class BossFightVC : M4uContextMonoBehaviour
{
	/// <summary>
	/// The boss as the screen describes it.
	/// </summary>
	[Hotfix(HotfixFlag.Stateless)]
	public class BossInfo
	{
		public string name;
		public Sprite texture;
		public long maxHP;
		public long hp;
		public TextSlider.Style hpSliderStyle;
	}

	/// <summary>
	/// Outcome of one fight: whether the boss fell, its hp left and the damage dealt.
	/// </summary>
	[Hotfix(HotfixFlag.Stateless)]
	public class FightResult
	{
		public bool win;
		public long hp;
		public long damage;

		public FightResult(bool _win, long _hp, long _damage)
		{
			win = _win;
			hp = _hp;
			damage = _damage;
		}
	}

	// the boss's hp bar
	public TextSlider hpSlider;
	// seconds the hp bar takes to go down after a fight
	public float hpAnimSeconds = 1f;

	BossFightInterface fightInterface;

	// the hero to send ("Hero.Name", ...)
	public HeroVM Hero { get; set; }

	M4uProperty<string> bossName = new M4uProperty<string>();
	public string BossName { get { return bossName.Value; } set { bossName.Value = value; } }

	M4uProperty<Sprite> bossTexture = new M4uProperty<Sprite>();
	public Sprite BossTexture { get { return bossTexture.Value; } set { bossTexture.Value = value; } }

	M4uProperty<bool> hasHero = new M4uProperty<bool>();
	// false when no hero can fight
	public bool HasHero { get { return hasHero.Value; } set { hasHero.Value = value; } }

	M4uProperty<long> damage = new M4uProperty<long>();
	// damage of the last fight
	public long Damage { get { return damage.Value; } set { damage.Value = value; } }

	public void SetData(BossFightInterface _fightInterface)
	{
		fightInterface = _fightInterface;
	}

	/// <summary>
	/// Shows the boss the screen describes and picks the screen's default hero.
	/// </summary>
	public void InitFight()
	{
		BossInfo info = fightInterface.GetBossInfo();
		BossName = info.name;
		BossTexture = info.texture;
		hpSlider.style = info.hpSliderStyle;
		hpSlider.maxValue = info.maxHP;
		hpSlider.Value = info.hp;

		if (Hero == null)
		{
			Hero = new HeroVM();
		}
		Hero.SetData(fightInterface.DefaultHero());
		HasHero = !string.IsNullOrEmpty(Hero.heroId);
	}

	/// <summary>
	/// The fight button: the screen sends the chosen hero.
	/// </summary>
	public void OnClick_Fight()
	{
		fightInterface.OnClick_Fight(Hero.heroId);
	}

	/// <summary>
	/// The hero button: the shared hero list opens for choosing the hero to send or restoring a
	/// fallen one.
	/// </summary>
	public void OnClick_ChooseHero()
	{
		BattleHeroListVC list = CommonObjects.Inst.battleHerolist.Component;
		list.SetData(fightInterface, ChooseHero);
		CommonFunctions.Show(list.gameObject);
	}

	void ChooseHero(string _heroId)
	{
		Hero.SetData(_heroId);
		HasHero = true;
	}

	public void handleFightResult(FightResult _result)
	{
		Damage = _result.damage;
		StartCoroutine(PlayFightAnim(_result));
	}

	IEnumerator PlayFightAnim(FightResult _result)
	{
		yield return CommonFunctions.Inst.DecHPSlider(hpSlider, hpSlider.Value, _result.hp, hpAnimSeconds);
		fightInterface.FightAnimEnd();
	}
}
