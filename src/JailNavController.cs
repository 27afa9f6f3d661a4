/*
 * Builds one nav button per prisoner id from a pooled alloter and marks progress across them by
 * index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

[XLua.Hotfix]
public class JailNavController : MonoBehaviour
{
	public UIItemAlloter alloter;
	public void InitPrisonerList(List<string> _prisonerList)
	{
		alloter.ResetAllItems();
		for (int i = 0; i < _prisonerList.Count; i++)
		{
			GameObject go = alloter.MakeNewItem();
			JailNavButtonController ctl = go.GetComponent<JailNavButtonController>();
			ctl.SetData(_prisonerList[i]);
		}
	}

    /// <summary>
    /// 设置当前进度
    /// </summary>
    /// <param name="_currentId"></param>
	public void SetCurrent(int _currentId)
	{
		List<GameObject> all = alloter.GetAvailableItems();
		for (int i = 0; i < all.Count; i++)
		{
			JailNavButtonController ctl = all[i].GetComponent<JailNavButtonController>();
			if (ctl != null)
			{
				// Buttons before the current index are marked killed, and -1 marks every button
				// killed with none current. For example, with 3 buttons and _currentId 1, button 0
				// is killed, button 1 plays its tween and button 2 is neither.
				ctl.Killed = i < _currentId || _currentId == -1;
				ctl.SetCurrent(i == _currentId);
			}
		}
    }
}
