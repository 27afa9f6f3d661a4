using System.Collections.Generic;
using UnityEngine;
using XLua;

/// <summary>
/// List of the player's heroes for a battle (prefab BattleHeroList), strongest first; the boss
/// screen (BossFightInterface) tells which heroes may fight and which may only be restored.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class BattleHeroListVC : MonoBehaviour
{
	public delegate void Delegate(string heroId);

	// one BattleHeroListItemVC per hero
	public UIItemAlloter alloter;

	BossFightInterface fightInterface;
	Delegate del;

	void OnEnable()
	{
		if (RecordManager.rec == null || fightInterface == null)
		{
			return;
		}
		RefreshList();
	}

	/// <summary>
	/// The boss screen asking and the callback that gets the chosen hero; the list is drawn when it
	/// shows.
	/// </summary>
	public void SetData(BossFightInterface _fightInterface, Delegate _del)
	{
		fightInterface = _fightInterface;
		del = _del;
	}

	/// <summary>
	/// Rebuilds the rows from the hero map, e.g. after a hero was restored.
	/// </summary>
	public void RefreshList()
	{
		var heroMap = RecordManager.rec.heroMap;
		List<string> heroIds = new List<string>(heroMap.Keys);
		heroIds.Sort((a, b) => heroMap[b].fightPower.CompareTo(heroMap[a].fightPower));

		alloter.ResetAllItems();
		for (int i = 0; i < heroIds.Count; i++)
		{
			BattleHeroListItemVC item = alloter.MakeNewItemAndGetComponent<BattleHeroListItemVC>();
			item.SetData(heroIds[i], fightInterface.checkHeroUsable(heroIds[i]), fightInterface.checkHeroRestorable(heroIds[i]));
		}
	}

	/// <summary>
	/// The list closes and the screen gets the hero.
	/// </summary>
	public void OnClick_ChooseHero(string _heroId)
	{
		CommonFunctions.Hide(gameObject);
		del(_heroId);
	}

	public void OnClick_RestoreHero(string _heroId)
	{
		fightInterface.restoreHero(_heroId);
	}
}
