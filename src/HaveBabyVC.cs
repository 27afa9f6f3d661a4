/*
 * Baby announcement popup with a bound ChildIDC; each time it is enabled it plays babyAC if one is
 * assigned.
 */
using UnityEngine;
using M4u;
using XLua;
using DG.Tweening;

[Hotfix(HotfixFlag.Stateless)]
public class HaveBabyVC : M4uContextMonoBehaviour {
    public AudioClip babyAC;
#region M4uProperty

public M4uProperty<string> childIDC = new M4uProperty<string>();
// M4uProperty Setter & Getter 
public string ChildIDC
{
    get
    {
        return childIDC.Value;
    }
    set
    {
        childIDC.Value = value;
    }
}
#endregion
#region M4uCommand

public void OnEnable()
{
	if(babyAC != null)
    UISoundHelper.Inst.PlaySE(babyAC);
}

#endregion
}
