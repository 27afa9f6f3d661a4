/*
 * Fills the one-key report: after a reset it makes a new row for each added entry in the reply and
 * passes on the companion id and its gains.
 */
using UnityEngine;
using M4u;
using XLua;
using DG.Tweening;

[Hotfix(HotfixFlag.Stateless)]
public class WifeOneKeyReportVC : MonoBehaviour {
    public UIItemAlloter alloter;

    public void SetData(class_WifeHandler_hx.class_RetBody_random_hx _data)
	{
		alloter.ResetAllItems ();
		foreach(var pair in _data.add)
		{
			GameObject go = alloter.MakeNewItem();
			WifeOneKeyReportItemVC vc = go.GetComponent<WifeOneKeyReportItemVC>();
			vc.SetData(pair.Key, pair.Value);
		}
	}
}
