/*
 * Lists every item in the player's propsMap that has a positive count, in the map's enumeration
 * order. A click loads the item into CurrentItem and sets CanBeUse and ShowDetail for the bound
 * view. The use button handles resource, package and hero items; hero items go through a hero
 * picker unless they are random, then a count step, then a PropsUseHandler request. TryInit,
 * called from both Awake and OnEnable, creates CurrentItem and attaches OnChange once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[XLua.Hotfix]
public class InventoryVC_Page1 : M4u.M4uContextMonoBehaviour
{
	/// <summary>
	/// 物品列表
	/// </summary>
	public ItemListVC itemList;

	/// <summary>
	/// 相关武将列表
	/// </summary>
	public HeroListVC heroList;

	public RiseItemMaker riseItemMaker;

	/// <summary>
	/// 当前道具条目
	/// </summary>
	public ItemVM CurrentItem
	{
		get;
		set;
	}

	M4u.M4uProperty<bool> canBeUse = new M4u.M4uProperty<bool>();
	/// <summary>
	/// 是否可以使用
	/// </summary>
	public bool CanBeUse
	{
		get { return canBeUse.Value; }
		set { canBeUse.Value = value; }
	}

	M4u.M4uProperty<bool> showDetail = new M4u.M4uProperty<bool>();
	/// <summary>
	/// 是否显示详情
	/// </summary>
	public bool ShowDetail
	{
		get { return showDetail.Value; }
		set { showDetail.Value = value; }
	}

	public void OnChange()
	{
		// Only rebuilds the list; ShowDetail stays as it is even when the selected item's count
		// reaches 0.
		if (RecordManager.Inst.playerRecord == null) return;

		Dictionary<string, int> map = RecordManager.Inst.playerRecord.propsMap;
		List<string> list = new List<string>();
		// Order follows propsMap enumeration, not the item config.
		foreach (var kv in map)
		{
			if (kv.Value > 0)
			{
				list.Add(kv.Key);
			}
		}

		itemList.SetData(list);
	}

	/// <summary>
	/// Makes TryInit attach the record-change handler only once across Awake and OnEnable;
	/// OnDestroy detaches it.
	/// </summary>
	bool inited = false;

	void TryInit()
	{
		if (!inited)
		{
			inited = true;
			CurrentItem = new ItemVM();

			itemList.del = this.OnClick_Item;
			RecordManager.Inst.onRecordChange += OnChange;
		}
	}

	void OnDestroy()
	{
		RecordManager.Inst.onRecordChange -= OnChange;
	}

	private void Awake()
	{
		TryInit();
	}

	void OnEnable()
	{
		TryInit();
		heroList.gameObject.SetActive(false);
		OnChange();

		ShowDetail = false;
	}

	/// <summary>
	/// 点击某个道具
	/// </summary>
	/// <param name="go"></param>
	private void OnClick_Item(GameObject go)
	{
		ItemVC vc = go.GetComponent<ItemVC>();
		if (vc != null)
		{
			CurrentItem.SetData(vc.Item.itemId);
			// Only Consumable items are marked unusable.
			CanBeUse = CurrentItem.TypeEnum != ItemType.Consumable;
			ShowDetail = true;
		}
	}

	public void OnClick_Use()
	{
		// Any type other than Resource, Package or HeroPower reaches default and sends nothing,
		// even when CanBeUse was true.
		switch (CurrentItem.TypeEnum)
		{
			case ItemType.Resource:
			case ItemType.Package:
				UseResourceAndPackage();
				break;
			case ItemType.HeroPower:
				UseHeroItem_DecideHero();
				break;
			default:
				break;
		}
	}

	private void UseResourceAndPackage()
	{
		//先判断数量，如果小于5，则直接使用，不需要打开选择数量
		if (CurrentItem.InventoryNumber < 5)
		{
			DoUseResourceAndPackage(1);
		}
		else
		{
			// If the dialog returns yes as false, nothing is sent.
			UseItemMultipleVC.Show(CurrentItem.itemId, CurrentItem.InventoryNumber,(bool yes, int _useNumber)=> 
			{
				if (yes)
				{
					DoUseResourceAndPackage(_useNumber);
				}
			});
		}
	}

	/// <summary>
	/// 执行资源包和道具包的使用逻辑
	/// </summary>
	private void DoUseResourceAndPackage(int number)
	{
		// A count of 0 or less sends no request.
		if (number > 0)
		{
			PropsUseHandler handler = new PropsUseHandler(CurrentItem.itemId, number, (success,_ret)=> {
				if (success)
				{
					UISoundHelper.Inst.PlayAddResAC();
					// The reply's add entries drive riseItemMaker's rise animation.
					var ret = (PropsUseHandler.RetBody_ResAndProps)_ret;
					riseItemMaker.SetItems(ret.add);
					riseItemMaker.Rise();
				}
			},String.Empty);
			handler.func_Send_hx();
		}
	}

	private void UseHeroItem_DecideHero()
	{
		string heroId = String.Empty;
		class_Config_ItemEntry_hx itemCfg = ConfigManager.Inst.FindItem(CurrentItem.itemId);
		if (itemCfg.isRandomHeroItem)
		{
			UseHeroItem_DecideNumber(String.Empty);
		}
		else
		{
			heroList.gameObject.SetActive(true);
			String cardHeader = String.Format("{0} x{1}",CurrentItem.Name, CurrentItem.InventoryNumber);
			// The card shows the item's own description text.
			String cardDesc = CurrentItem.Describe;
			List<HeroListCardVC.HeroPropItem> list = new List<HeroListCardVC.HeroPropItem>();
			list.Add(new HeroListCardVC.HeroPropItem("等级：", "Hero.Level"));
			// An mk_type of 5 or lower, 0 included, gets a single Power row; 6 and 7 show book or
			// skill experience; above 7 only the level row appears.
			if (itemCfg.mk_type <= 5)
			      {
				list.Add(new HeroListCardVC.HeroPropItem("属性：", "Hero.Power"));
			}
			else if(itemCfg.mk_type==6)
			{
				list.Add(new HeroListCardVC.HeroPropItem("书籍经验：", "Hero.BookExp"));
			}
			else if (itemCfg.mk_type == 7)
			{
				list.Add(new HeroListCardVC.HeroPropItem("技能经验：", "Hero.SkillExp"));
			}

			// Passes null as the last argument where InventoryListVC passes its stat comparison.
			heroList.SetData(
				cardHeader,
				cardDesc,
				list.ToArray(),
				(_heroId) => {
					heroId = _heroId;
					UseHeroItem_DecideNumber(heroId);
				},
				null);
		}
	}

	private void UseHeroItem_DecideNumber(string heroId)
	{
		//先判断数量，如果小于5，则直接使用，不需要打开选择数量
		if (CurrentItem.InventoryNumber < 5)
		{
			DoUseHeroItem(heroId, 1);
		}
		else
		{
			// The lambda captures heroId, so the chosen count applies to the hero picked earlier.
			UseItemMultipleVC.Show(CurrentItem.itemId, CurrentItem.InventoryNumber, (bool yes, int _useNumber) =>
			{
				if (yes)
				{
					DoUseHeroItem(heroId, _useNumber);
				}
			});
		}
	}

	/// <summary>
	/// 执行武将道具使用的逻辑
	/// </summary>
	/// <param name="_heroId"></param>
	/// <param name="_useNumber"></param>
	private void DoUseHeroItem(string _heroId, int _useNumber)
	{
		class_Config_ItemEntry_hx itemCfg = ConfigManager.Inst.FindItem(CurrentItem.itemId);
		if (_useNumber > 0)
		{
			PropsUseHandler handler = new PropsUseHandler(CurrentItem.itemId, _heroId, String.Empty, _useNumber, String.Empty, String.Empty, (success, ret) =>
			{
				if (success)
				{
					UISoundHelper.Inst.PlayAddResAC();
					var retBody = (PropsUseHandler.RetBody_Hero)ret;
					// Random-hero results open the shared reward popup; targeted items play the
					// gain on that hero's card.
					if (itemCfg.isRandomHeroItem)
					{
						CommonObjects.Inst.multiRoleReward.Component.SetDataForPropsRet(CurrentItem.itemId, _useNumber, retBody);
						CommonObjects.Inst.multiRoleReward.Component.gameObject.SetActive(true);
					}
					else
					{
						heroList.RisePropReward(_heroId, retBody.GetSingleHeroPropAdd());
					}
				}
			},String.Empty);
			handler.func_Send_hx();
		}
	}
}
