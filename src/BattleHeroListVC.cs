using System.Collections.Generic;
using M4u;
using UnityEngine;
using XLua;

/// <summary>
/// List of the player's heroes for a battle (prefab BattleHeroList), strongest first; each cell's
/// context is the hero's HeroVM.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class BattleHeroListVC : MonoBehaviour
{
	// one cell (with an M4uContextRoot) per hero
	public UIItemAlloter alloter;

	void OnEnable()
	{
		if (RecordManager.rec == null)
		{
			return;
		}
		RefreshList();
	}

	/// <summary>
	/// Rebuilds the cells from the hero map, e.g. after a hero was restored. Cells keep their HeroVM
	/// when reused.
	/// </summary>
	public void RefreshList()
	{
		var heroMap = RecordManager.rec.heroMap;
		List<string> heroIds = new List<string>(heroMap.Keys);
		heroIds.Sort((a, b) => heroMap[b].fightPower.CompareTo(heroMap[a].fightPower));

		alloter.ResetAllItems();
		for (int i = 0; i < heroIds.Count; i++)
		{
			GameObject cell = alloter.MakeNewItem();
			M4uContextRoot root = cell.GetComponent<M4uContextRoot>();
			if (root.Context == null)
			{
				root.Context = new HeroVM();
			}
			((HeroVM)root.Context).SetData(heroIds[i]);
		}
	}
}
