/*
 * Drives the detail page of one companion. SetData binds the view model, plays the companion's
 * voice clip and computes two badge flags. The same Refresh runs again on every record change, so
 * the award and skill badges follow item counts and experience. Buttons open the reward and skill
 * subpanels, or confirm a gold payment and send a visit request whose reply opens the visit popup.
 */
using System.Collections.Generic;
using UnityEngine;
using M4u;
using XLua;
using DG.Tweening;
using UnityEngine.UI;


[Hotfix(HotfixFlag.Stateless)]
public class WifeDetailVC : M4uContextMonoBehaviour {
	[HideInInspector]
	public string wifeId = string.Empty;
    public WifeSkillListVC skillList;
    public AwardWifeVC awardWife;

    private bool inited = false;

    private M4uProperty<bool> awardNotice = new M4uProperty<bool>();
    private M4uProperty<bool> skillNotice = new M4uProperty<bool>();

    private List<string> awardItems = new List<string>();
    private int bei = 20;
#region M4uProperty
// M4uProperty Setter & Getter 
public WifeVM Wife
{
    get;
    set;
}
public bool AwardNotice
{
    get
    {
        return awardNotice.Value;
    }
    set
    {
        awardNotice.Value = value;
    }
}
public bool SkillNotice
{
    get
    {
        return skillNotice.Value;
    }
    set
    {
        skillNotice.Value = value;
    }
}
#endregion
#region M4uCommand
	/// <summary>
	/// Runs once: creates the view model, caches the reward items and subscribes to record changes.
	/// The subscriptions, the view model's too, are undone in OnDestroy.
	/// </summary>
	private void TryInit()
	{
if (!inited) 
{
	inited = true;
	Wife = new WifeVM ();
			awardItems = ConstantConfigManager.Inst.GetValue<List<string>> ("DF_WIFE_REWARD_PROPS");
			RecordManager.Inst.onRecordChange += Refresh;
}
	}
	private void OnDestroy()
	{
		RecordManager.Inst.onRecordChange -= Refresh;
		RecordManager.Inst.onRecordChange -= Wife.OnChange;

	}

	private void OnEnable()
	{
		TryInit ();
		skillList.gameObject.SetActive (false);
		awardWife.gameObject.SetActive(false);
	}
	/// <summary>
	/// True as soon as any configured reward item has a held count above zero; false when none are
	/// held or the list is empty.
	/// </summary>
	bool CheckAwardNotice()
	{
		Dictionary<string, int> propsMap = RecordManager.rec.propsMap;
		for(int i=0; i<awardItems.Count; i++)
		{
			if(propsMap.ContainsKey(awardItems[i]) && propsMap[awardItems[i]]>0)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Lights the skill badge when a learned skill can level up. A skill without a record is
	/// skipped; otherwise the next step's experience comes from the level table by current level
	/// and 1-based slot, and both the companion's experience and intimacy must reach the limits.
	/// </summary>
	bool CheckSkillNotice()
	{
		TryInit ();
		string[] skills = Wife.cfg.skillArray;
		for(int i=0; i<skills.Length; i++)
		{
			class_Config_WifeSkillTable_hx.class_Entry_hx skillEntry = ConfigManager.Inst.FindWifeSkill (skills [i]);
			class_Record_WifeSkill_hx record = null;
			Wife.rec.skillMap.TryGetValue (skills [i], out record);
			if (record != null) {
				int nextExp = ConfigManager.Inst.config_WifeSkillLevelTable.GetExp (record.level, i + 1);
				if(Wife.rec.exp >= nextExp && Wife.Intymacy >= skillEntry.intimacy)
				{
					return true;
				}
			}
		}
		return false;
	}
	public void SetData(string _wifeId)
	{
TryInit();
		wifeId = _wifeId;
Wife.SetData (_wifeId);
		class_Config_WifeTable_hx.class_Entry_hx wifeCfg = ConfigManager.Inst.FindWife(wifeId);

		if(wifeCfg.soundAC != null)
		UISoundHelper.Inst.PlaySE (wifeCfg.soundAC);

		Refresh ();
	}
	void Refresh()
	{
		// Record changes can arrive before any companion is chosen; with no id there is nothing to
		// check.
		if(string.IsNullOrEmpty(wifeId)) return;
		this.AwardNotice = CheckAwardNotice ();
		this.SkillNotice = CheckSkillNotice ();
	}
	public void OnClick_Close()
	{
		CommonObjects.Inst.wives.Component.ToWifeList ();
	}
	public void OnClick_DoLove()
	{
		// Gold cost is ten per intimacy point, capped at 1000: intimacy 35 costs 350, intimacy 150
		// costs 1000.
		int cost = Wife.Intymacy * 10;
		cost = Mathf.Min (cost, 1000);
		UseItemSingleVC.Show (ResourceType.gold,
							  cost,
							  "宠幸",
							  delegate(bool yes, int useNumber) 
							  {
									if (yes) {
										DoPatronize();
									}
							  }
		);
	}
	void DoPatronize()
	{
		class_WifeHandler_hx handler = new class_WifeHandler_hx (class_WifeHandler_hx.Module.patronize, delegate(bool success, object retObj) {
			if(success)
			{
				class_WifeHandler_hx.class_RetBody_patronize_hx body = (class_WifeHandler_hx.class_RetBody_patronize_hx)retObj;
				string babyIdc = string.Empty;
				// With several children in the reply, the last one iterated wins; an empty string
				// means no baby.
				if(body.get_child != null && body.get_child.Count>0)
				{
					foreach(var pair in body.get_child)
					{
						babyIdc = pair.Value;
					}
				}
				// Only the first added entry feeds the popup, since the loop breaks after one.
				foreach(var pair in body.add)
				{
					CommonObjects.Inst.wives.Component.ShowDoLove(wifeId, pair.Value.intimacy, pair.Value.exp, babyIdc);
					break;
				}
			}
		}, wifeId, string.Empty, string.Empty);
		handler.func_Send_hx ();
	}
	public void OnClick_Award()
	{
		awardWife.gameObject.SetActive (true);
		awardWife.SetData (wifeId);
	}
	public void OnClick_Skill()
	{
		skillList.gameObject.SetActive (true);
		skillList.SetData (wifeId);
	}
#endregion
}
