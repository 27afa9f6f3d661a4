using System.Collections.Generic;
using UnityEngine;
using M4u;
using XLua;

/// <summary>
/// Palace screen (prefab Palace). GSPalace copies the king list and the salary flag of the palace
/// reply in before the screen opens; the kings show as rows.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class PalaceVC : M4uContextMonoBehaviour
{
	// one entry per king title holder (idcText gives the title)
	public List<RankHandler.RetBody_Get.RankEntry> kingList;

	M4uProperty<bool> salaryAvailable = new M4uProperty<bool>();
	// whether today's salary can still be taken
	public bool SalaryAvailable
	{
		get { return salaryAvailable.Value; }
		set { salaryAvailable.Value = value; }
	}

	public UIItemAlloter alloter;

	// On Start: GSPalace makes the panel (and so enables it) before it stores the list.
	void Start()
	{
		alloter.ResetAllItems();
		for (int i = 0; i < kingList.Count; i++)
		{
			GameObject go = alloter.MakeNewItem();
			go.GetComponent<RankEntryVC>().SetData(kingList[i]);
		}
	}
}
