/*
 * Shows one skill of one wife. SetData stores the wife id, skill id and slot index, then OnChange
 * reads the wife's record and the skill's config entry and fills the bound properties: name,
 * level, current and next effect, upgrade cost and unlock intimacy. Awake subscribes OnChange to
 * the record manager's change event once, and OnDestroy removes it. OnClick_Upgrade checks the
 * related hero and the wife's experience against the cost before DoUpgrade sends the upgrade
 * request. That request's callback is empty, so any redraw has to come from the change event.
 */
using UnityEngine;
using UnityEngine.UI;
using M4u;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class WifeSkillVC : M4uContextMonoBehaviour
{
	/// <summary>
	/// Guards TryInit so the change handler is added only once per instance.
	/// </summary>
	private bool inited = false;

	public M4uProperty<string> skillName = new M4uProperty<string>();
	public string SkillName
    {
        get { return skillName.Value; }
        set { skillName.Value = value; }
    }
	public M4uProperty<int> level = new M4uProperty<int>();
    public int Level
    {
        get { return level.Value; }
        set { level.Value = value; }
    }
	public M4uProperty<string> currentDesc = new M4uProperty<string>();
    public string CurrentDesc
    {
        get { return currentDesc.Value; }
        set { currentDesc.Value = value; }
    }
	public M4uProperty<string> nextDesc = new M4uProperty<string>();
    public string NextDesc
    {
        get { return nextDesc.Value; }
        set { nextDesc.Value = value; }
    }
	public M4uProperty<int> upgradeCost = new M4uProperty<int>();
    public int UpgradeCost
    {
        get { return upgradeCost.Value; }
        set { upgradeCost.Value = value; }
    }
	public M4uProperty<int> unlockIntimacy = new M4uProperty<int>();
    public int UnlockIntimacy
    {
        get { return unlockIntimacy.Value; }
        set { unlockIntimacy.Value = value; }
    }
	public M4uProperty<bool> unlocked = new M4uProperty<bool>();
    public bool Unlocked
    {
        get { return unlocked.Value; }
        set { unlocked.Value = value; }
    }

	string wifeId = "";
	string skillId = "";

	private void TryInit()
	{
		if( inited == false )
		{
			inited = true;

			RecordManager.Inst.onRecordChange += OnChange;
		}
	}

	void OnDestroy()
	{
		RecordManager.Inst.onRecordChange -= OnChange;
	}

	void Awake()
	{
		TryInit();
	}

	public void SetData( string _wifeId, string _skillId, int _skillIdx )
	{
		wifeId = _wifeId;
		skillId = _skillId;
		skillIdx = _skillIdx;
		// Draws at once with the new ids instead of waiting for the next record change.
		OnChange();
	}

	public void OnChange()
	{
		class_Record_Wife_hx wifeRec = RecordManager.Inst.func_FindWife_hx( wifeId );
		// If the wife has no record, the bound properties keep whatever they showed before.
		if( wifeRec == null )
		{
			return;
		}

		wifeRec.skillMap.TryGetValue( skillId, out rec );

		cfg = ConfigManager.Inst.FindWifeSkill( skillId );
		SkillName = cfg.wife_skill_name;

		// The shown level is the record level minus one, so a record level of 3 shows 2. A locked
		// skill shows 1 whatever its record says.
		Level = rec.level - 1;
		Unlocked = ( rec.islock != 0 );
		if( Unlocked == false )
		{
			Level = 1;
		}

		// A nonzero flat amount wins over the rate. The effect is the per-level amount times
		// Level, so add_hero_sum 5 at Level 2 gives a current text of 10 and a next text of 15.
		if( cfg.add_hero_sum != 0 )
		{
			CurrentDesc = string.Format( "{0}{1}增加{2}", cfg.heroName, cfg.heroPropName, Level * cfg.add_hero_sum );
			NextDesc = string.Format( "{0}{1}增加{2}", cfg.heroName, cfg.heroPropName, ( Level +1 ) * cfg.add_hero_sum );
		}
		else
		{
			// The rate path formats with one decimal and a percent sign, so rate 0.5 at Level 3
			// gives 1.5%.
			CurrentDesc = string.Format( "{0}{1}增加{2:0.0}%", cfg.heroName, cfg.heroPropName, Level * cfg.add_hero_rate );
			NextDesc = string.Format( "{0}{1}增加{2:0.0}%", cfg.heroName, cfg.heroPropName, ( Level +1 ) * cfg.add_hero_rate );
		}

		// The cost is looked up for the next level and is also keyed by the skill's slot index.
		UpgradeCost = ConfigManager.Inst.config_WifeSkillLevelTable.GetExp( Level +1, skillIdx );
		UnlockIntimacy = cfg.intimacy;
	}

	class_Record_WifeSkill_hx rec;
	class_Config_WifeSkillTable_hx.class_Entry_hx cfg;

	int skillIdx = 0;

	public void OnClick_Upgrade()
	{
		class_Record_Wife_hx wifeRec = RecordManager.Inst.func_FindWife_hx( wifeId );
		// cfg is the entry cached by the last OnChange, so SetData must have run before a click.
		if( RecordManager.Inst.func_FindHeroRecord_hx( cfg.influence_hero ) == null )
		{
			MessageVC.Show( "弟子未解锁" );
		}
		else if( wifeRec.exp < UpgradeCost )
		{
			MessageVC.Show( "经验不足" );
		}
		else
		{
			DoUpgrade();
		}
	}

	void DoUpgrade()
	{
		class_WifeHandler_hx handler = new class_WifeHandler_hx( class_WifeHandler_hx.Module.up, delegate ( bool success, object retObj ) { }, wifeId, string.Empty, skillId );
		handler.func_Send_hx();
	}
}
