/*
 * Lists the skills of one companion. SetData looks up the companion's config, binds the view model
 * and rebuilds the list with one WifeSkillVC per configured skill, as far as the alloter supplies
 * items.
 */
using UnityEngine;
using M4u;
using XLua;
using DG.Tweening;
[Hotfix(HotfixFlag.Stateless)]
public class WifeSkillListVC : M4uContextMonoBehaviour {
    public UIItemAlloter alloter;
    private bool inited = false;
	public string wifeId;
	public class_Config_WifeTable_hx.class_Entry_hx wifeCfg;
#region M4uProperty
// M4uProperty Setter & Getter 
public WifeVM Wife
{
    get;
    set;
}
#endregion
#region M4uCommand
	private void TryInit()
	{
if (!inited) 
{
inited = true;
Wife = new WifeVM();
}
}
	private void Awake()
	{
		TryInit ();
	}
	// WifeVM is no MonoBehaviour, so its own OnDestroy never runs.
	private void OnDestroy()
	{
		RecordManager.Inst.onRecordChange -= Wife.OnChange;
	}
	public void SetData(string _wifeId)
	{
		wifeId = _wifeId;
		wifeCfg = ConfigManager.Inst.FindWife (wifeId);
		Wife.SetData (wifeId);
		RefreshSkillList ();
	}
	private void RefreshSkillList()
	{
		alloter.ResetAllItems ();

		for(int i=0; i<wifeCfg.skillArray.Length; i++)
		{
			GameObject item = alloter.FindAvailableItem ();
			if (item != null) 
			{
				item.SetActive(true);
				WifeSkillVC skillVc = item.GetComponent<WifeSkillVC>();
				// The third argument is the skill's 1-based slot, the same numbering the detail
				// page uses for its experience lookup.
				skillVc.SetData(wifeId, wifeCfg.skillArray[i], i+1);
			}
		}
	}

#endregion
}
