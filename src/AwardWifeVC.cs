/*
 * Fills the reward-item panel for one companion. The first SetData loads the reward item ids from
 * the constant config, and each call resets the alloter and binds one AwardWifeItemVC card per id
 * to the given companion.
 */
using System.Collections.Generic;
using UnityEngine;
using M4u;
using XLua;
using DG.Tweening;
[Hotfix(HotfixFlag.Stateless)]
public class AwardWifeVC : M4uContextMonoBehaviour {
    public UIItemAlloter alloter;
    public string[] awardItems;

    private bool inited = false;
#region M4uProperty
// M4uProperty Setter & Getter 
public WifeVM Wife
{
    get;
    set;
}
#endregion
#region M4uCommand
public void TryInit()
{
if (!inited) 
{
inited = true;
Wife = new WifeVM();
awardItems = ConstantConfigManager.Inst.GetValue<List<string>>("DF_WIFE_REWARD_PROPS").ToArray();
}
}
public void SetData(string wifeId)
{
TryInit();
Wife.SetData (wifeId);
alloter.ResetAllItems();
for(int i=0; i<awardItems.Length; i++)
{
	// Ids beyond what the alloter can supply get no card and are skipped.
	GameObject item = alloter.FindAvailableItem ();
	if (item != null) 
	{
		item.SetActive(true);
		AwardWifeItemVC itemVc = item.GetComponent<AwardWifeItemVC>();
		itemVc.SetData (wifeId, awardItems[i]);
	}
}
}
#endregion
}
