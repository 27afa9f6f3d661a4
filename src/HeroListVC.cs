using System;
using System.Collections.Generic;
using M4u;
using UnityEngine;
using UnityEngine.UI;
using XLua;

/// <summary>
/// Hero picker of the inventory screen: one card per owned hero (sorted by the given comparison),
/// each showing the asked properties. Tapping a card hands its hero id to the callback; the list
/// stays open so the gains can rise over the card afterwards.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class HeroListVC : M4uContextMonoBehaviour
{
	public delegate void Delegate(string heroId);

	// one HeroListCardVC per hero
	public UIItemAlloter alloter;

	M4uProperty<string> header = new M4uProperty<string>();
	public string Header { get { return header.Value; } set { header.Value = value; } }

	M4uProperty<string> desc = new M4uProperty<string>();
	public string Desc { get { return desc.Value; } set { desc.Value = value; } }

	Delegate del;
	List<HeroListCardVC> cards = new List<HeroListCardVC>();
	// cards whose button already calls OnClick_Card (cards are pooled and reused)
	List<HeroListCardVC> hookedCards = new List<HeroListCardVC>();

	/// <summary>
	/// The header names the item and how many the player holds, e.g. "经验丹 x12".
	/// </summary>
	public void SetDataWithItemId(string _itemId, string _desc, HeroListCardVC.HeroPropItem[] _props, Delegate _del, Comparison<string> _comparison)
	{
		class_Config_ItemEntry_hx cfg = ConfigManager.Inst.FindItem(_itemId);
		string header = string.Format("{0} x{1}", cfg.name, RecordManager.Inst.func_GetPropsNumber_hx(_itemId));
		SetData(header, _desc, _props, _del, _comparison);
	}

	/// <summary>
	/// Without a comparison the heroes keep the order of the hero map.
	/// </summary>
	public void SetData(string _header, string _desc, HeroListCardVC.HeroPropItem[] _props, Delegate _del, Comparison<string> _comparison)
	{
		Header = _header;
		Desc = _desc;
		del = _del;

		List<string> heroIds = new List<string>(RecordManager.rec.heroMap.Keys);
		if (_comparison != null)
		{
			heroIds.Sort(_comparison);
		}

		alloter.ResetAllItems();
		cards.Clear();
		for (int i = 0; i < heroIds.Count; i++)
		{
			HeroListCardVC card = alloter.MakeNewItemAndGetComponent<HeroListCardVC>();
			card.SetData(heroIds[i], _props);
			HookCard(card);
			cards.Add(card);
		}
	}

	/// <summary>
	/// Shows the gains over the card of that hero; a hero without a card is ignored.
	/// </summary>
	public void RisePropReward(string _heroId, Dictionary<HeroPropertyType, int> _adds)
	{
		for (int i = 0; i < cards.Count; i++)
		{
			if (cards[i].heroId == _heroId)
			{
				cards[i].RisePropReward(_adds);
				return;
			}
		}
	}

	void HookCard(HeroListCardVC _card)
	{
		if (hookedCards.Contains(_card))
		{
			return;
		}
		Button button = _card.GetComponent<Button>();
		if (button != null)
		{
			button.onClick.AddListener(() => OnClick_Card(_card));
			hookedCards.Add(_card);
		}
	}

	void OnClick_Card(HeroListCardVC _card)
	{
		if (del != null)
		{
			del(_card.heroId);
		}
	}
}
