/*
 * Shows the popup after a companion visit. SetData binds the companion view model, lists the
 * intimacy and experience gains for the reward riser and picks a random speech line. OnClick_Close
 * opens the baby popup when a baby id was passed, then hides this popup.
 */
using System;
using UnityEngine;
using M4u;
using XLua;
using DG.Tweening;

[Hotfix(HotfixFlag.Stateless)]
public class DoLoveVC : M4uContextMonoBehaviour {
    public RewardRiser rewardRiser;

    private string babyIdc;
    private bool inited = false;
#region M4uProperty
public M4uProperty<string> speak = new M4uProperty<string>();
// M4uProperty Setter & Getter 
public WifeVM Wife
{
    get;
    set;
}
public string Speak
{
    get
    {
        return speak.Value;
    }
    set
    {
        speak.Value = value;
    }
}
#endregion
#region M4uCommand
public void TryInit()
{
if (!inited) 
{
inited = true;
Wife = new WifeVM();
}
}
public void SetData(string wifeId, int _intymacy, int _exp, string _babyIdc)
{
TryInit();
Debug.LogFormat ("DoLoveVC: {0}", wifeId);
Wife.SetData(wifeId);
class_Record_Wife_hx wifeRecord = RecordManager.Inst.func_FindWife_hx (wifeId);
class_Config_WifeTable_hx.class_Entry_hx wifeCfg = ConfigManager.Inst.FindWife(wifeId);

// Cleared on each call so gains from an earlier visit don't pile up; a gain of zero or less adds
// no row.
rewardRiser.items.Clear ();
if (_intymacy > 0) 
{
	rewardRiser.items.Add(new RiseItemDef(TextRes.Get("WifePropName_Intimacy"), _intymacy) );
}
if (_exp > 0) 
{
	rewardRiser.items.Add(new RiseItemDef(TextRes.Get("WifePropName_Exp"), _exp) );
}

// Random.Range with int bounds excludes the upper bound, so any index of the speech array can be
// picked.
Speak = wifeCfg.wifeSpeakArray [UnityEngine.Random.Range (0, wifeCfg.wifeSpeakArray.Length)];

babyIdc = _babyIdc;
}
public void OnClick_Close()
{
if (babyIdc != string.Empty)
{
	CommonObjects.Inst.wives.Component.ShowHaveBaby(babyIdc);
}
gameObject.SetActive(false);
}
#endregion
}
