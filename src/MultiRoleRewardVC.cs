/*
 * Builds the reward list for one item use. Both SetDataForPropsRet overloads set the item header,
 * clear the old rows, and then add one text row per entry in the reply's add map. Each row names
 * the hero or wife and appends each gain.
 */
using System.Collections.Generic;
using System.Text;
using M4u;
using UnityEngine;
using UnityEngine.UI;
using XLua;

/// <summary>
/// Reward panel after using a random-hero or random-wife item (prefab MultiRoleReward): the item
/// used and one row per hero or wife that gained something, e.g. "某某 武力+5 智力+3".
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class MultiRoleRewardVC : M4uContextMonoBehaviour
{
	// one row per rewarded hero or wife; the row carries a Text
	public UIItemAlloter alloter;

	M4uProperty<string> itemName = new M4uProperty<string>();
	public string ItemName { get { return itemName.Value; } set { itemName.Value = value; } }

	M4uProperty<Sprite> itemIcon = new M4uProperty<Sprite>();
	public Sprite ItemIcon { get { return itemIcon.Value; } set { itemIcon.Value = value; } }

	M4uProperty<int> useNumber = new M4uProperty<int>();
	public int UseNumber { get { return useNumber.Value; } set { useNumber.Value = value; } }

	public void SetDataForPropsRet(string _itemId, int _useNumber, PropsUseHandler.RetBody_Hero _ret)
	{
		SetItem(_itemId, _useNumber);
		// Clearing first keeps rows from an earlier use out of this list.
		alloter.ResetAllItems();
		foreach (var kv in _ret.add)
		{
			Config_HeroEntry hero = ConfigManager.Inst.FindHero(kv.Key);
			// Falls back to the raw id when the hero is not in the table. A hero with no positive
			// gain still gets a row with just its name.
			StringBuilder sb = new StringBuilder(hero != null ? hero.member_name : kv.Key);
			// Walks every HeroPropertyType value in enum order, so gains appear in that order.
			// Zero or negative gains are left out.
			foreach (HeroPropertyType propType in System.Enum.GetValues(typeof(HeroPropertyType)))
			{
				int add = kv.Value.GetPropAdd(propType);
				if (add > 0)
				{
					sb.AppendFormat(" {0}+{1}", HeroListCardVC.GetPropName(propType), add);
				}
			}
			AddRow(sb.ToString());
		}
	}

	public void SetDataForPropsRet(string _itemId, int _useNumber, PropsUseHandler.RetBody_RandomWife _ret)
	{
		SetItem(_itemId, _useNumber);
		alloter.ResetAllItems();
		foreach (var kv in _ret.add)
		{
			var wife = ConfigManager.Inst.FindWife(kv.Key);
			StringBuilder sb = new StringBuilder(wife != null ? wife.name : kv.Key);
			// Intimacy is written before attraction, and each appears only when it is above zero.
			if (kv.Value.intimacy > 0)
			{
				sb.AppendFormat(" {0}+{1}", TextRes.Get("WifePropName_Intimacy"), kv.Value.intimacy);
			}
			if (kv.Value.attraction > 0)
			{
				sb.AppendFormat(" {0}+{1}", TextRes.Get("WifePropName_Attraction"), kv.Value.attraction);
			}
			AddRow(sb.ToString());
		}
	}

	void SetItem(string _itemId, int _useNumber)
	{
		class_Config_ItemEntry_hx cfg = ConfigManager.Inst.FindItem(_itemId);
		ItemName = cfg.name;
		ItemIcon = CommonFunctions.GetItemIcon(_itemId);
		UseNumber = _useNumber;
	}

	void AddRow(string _text)
	{
		// Each row is a new item from the alloter, and its Text component receives the line.
		Text row = alloter.MakeNewItemAndGetComponent<Text>();
		row.text = _text;
	}
}
