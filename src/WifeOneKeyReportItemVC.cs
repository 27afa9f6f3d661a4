/*
 * Binds one row of the one-key visit report. SetData shows the experience gain, turns the luck
 * reward into a miracle count and looks up the companion's icon.
 */
using UnityEngine;
using M4u;
using XLua;
using DG.Tweening;
[Hotfix(HotfixFlag.Stateless)]
public class WifeOneKeyReportItemVC : M4uContextMonoBehaviour {
	private string wifeId;
	private class_WifeHandler_hx.class_RetBody_random_hx.class_Add_hx data;

#region M4uProperty
private M4uProperty<Sprite> wifeTexture = new M4uProperty<Sprite>();
// M4uProperty Setter & Getter 
public Sprite WifeTexture
{
    get
    {
        return wifeTexture.Value;
    }
    set
    {
        wifeTexture.Value = value;
    }
}
private M4uProperty<string> propName = new M4uProperty<string>();
public string PropName
{
    get
    {
        return propName.Value;
    }
    set
    {
        propName.Value = value;
    }
}
private M4uProperty<int> expNum = new M4uProperty<int>();
public int ExpNum
{
    get
    {
        return expNum.Value;
    }
    set
    {
        expNum.Value = value;
    }
}
private M4uProperty<int> miracleNum = new M4uProperty<int>();
public int MiracleNum
{
    get
    {
        return miracleNum.Value;
    }
    set
    {
        miracleNum.Value = value;
    }
}
#endregion

public void SetData(string _wifeId, class_WifeHandler_hx.class_RetBody_random_hx.class_Add_hx _data)
{
	wifeId = _wifeId;
	data = _data;

	PropName = TextRes.Get ("WifePropName_Exp");
	ExpNum = data.exp;
	// A luck reward above 1 gives one miracle per seven points, at least one: 3 gives 1 and 14
	// gives 2. A reward of 1 or less gives 0.
	if (data.LuckReward > 1) {
		MiracleNum = Mathf.Max(1, data.LuckReward /7);		
	}
	else
	{
		MiracleNum = 0;
	}
	class_Config_WifeTable_hx.class_Entry_hx wifeEntry = ConfigManager.Inst.FindWife (wifeId);
	// Without a config entry, the row keeps whatever icon it showed before.
	if (wifeEntry != null) {
		WifeTexture = wifeEntry.iconTexture;
	}
}
}
