/*
 * Drives an inventory panel with two modes: in Normal it lists the items the player holds, in
 * config order, and in Skin it lists every configured throne or outfit item, owned or not.
 * Clicking an entry loads it into CurrentItem and sets CanBeUse and ShowDetail, which the bound
 * view reads. The use button then branches on item type into a short chain of steps: an optional
 * hero pick, an optional count prompt, then a PropsUseHandler request whose success callback plays
 * reward feedback. TryInit must run before OnChange so that CurrentItem exists and the
 * record-change handler is attached; both Awake and OnEnable call it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[XLua.Hotfix]
public class InventoryListVC : M4u.M4uContextMonoBehaviour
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

	public ThroneInfoVC throneInfo;

	/// <summary>
	/// Set per instance; RefreshList, OnClick_Item and OnClick_Use each branch on it, so a value
	/// other than Normal or Skin gives an empty list and a use button that sends nothing.
	/// </summary>
	public enum Mode
	{
		Normal,
		Skin,
	}

	public Mode mode;

	/// <summary>
	/// 当前道具条目
	/// </summary>
	public ItemVM CurrentItem
	{
		get;
		set;
	}

	/// <summary>
	/// In Normal mode this is false only for Consumable items; in Skin mode it is true only when
	/// the item id is already in the record's clothesMap.
	/// </summary>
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

	/// <summary>
	/// Runs on every record change and on enable. It rebuilds the list and, in Normal mode only,
	/// closes the detail view once the selected item's count drops to 0, for example after the last
	/// one is used. It returns early until a player record exists, because RefreshList reads that
	/// record's propsMap.
	/// </summary>
	public void OnChange()
	{
		if (RecordManager.Inst.playerRecord == null) return;

		RefreshList();

		//如果在普通模式下，没有这个东西了，则不显示详情
		if (mode== Mode.Normal)
		{
			if (ShowDetail)
			{
				if (CurrentItem.InventoryNumber == 0)
				{
					ShowDetail = false;
				}
			}

		}
	}

	/// <summary>
	/// Makes TryInit attach the onRecordChange handler only once, even though both Awake and
	/// OnEnable call it; OnDestroy detaches it.
	/// </summary>
	bool inited = false;

	private void RefreshList()
	{
		List<string> list = new List<string>();
		if (mode == Mode.Normal)
		{
			Dictionary<string, int> map = RecordManager.Inst.playerRecord.propsMap;
			// Walks itemKeys rather than propsMap so owned items appear in config order; keys that
			// are missing from the map or have a count of 0 are skipped.
			for (int i = 0; i < ConfigManager.Inst.itemKeys.Count; i++)
			{
				string key = ConfigManager.Inst.itemKeys[i];
				if (map.ContainsKey(key) && map[key] > 0)
				{
					list.Add(key);
				}
			}
		}
		else if (mode==Mode.Skin)
		{
			Dictionary<string, class_Config_ItemEntry_hx> cfgDict = ConfigManager.Inst.config_ItemDict;
			// Ownership does not filter this list; it only decides CanBeUse after a click.
			foreach (var kv in cfgDict)
			{
				class_Config_ItemEntry_hx cfg = ConfigManager.Inst.FindItem(kv.Key);
				if (cfg.itemType == ItemType.Throne|| cfg.itemType == ItemType.ChangeCloth)
				{
					list.Add(kv.Key);
				}
			}
		}
		
		itemList.SetData(list);
	}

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
		// Hides the hero picker and the throne panel so a reopened panel starts on the plain list;
		// ShowDetail is cleared after OnChange so no item appears selected.
		heroList.gameObject.SetActive(false);
		throneInfo.gameObject.SetActive(false);
		OnChange();

		ShowDetail = false;
	}

	/// <summary>
	/// 点击某个道具
	/// </summary>
	/// <param name="go"></param>
	private void OnClick_Item(GameObject go)
	{
		// A click on an object without an ItemVC is ignored and the previous selection stays.
		ItemVC vc = go.GetComponent<ItemVC>();
		if (vc != null)
		{
			CurrentItem.SetData(vc.Item.itemId);

			if (mode == Mode.Normal)
			{
				CanBeUse = CurrentItem.TypeEnum != ItemType.Consumable;
			}
			else if (mode == Mode.Skin)
			{
				CanBeUse = RecordManager.rec.clothesMap.ContainsKey(CurrentItem.itemId);
			}
			ShowDetail = true;
		}
	}

	public void OnClick_Use()
	{
		if (mode==Mode.Normal)
		{
			switch (CurrentItem.TypeEnum)
			{
				// Resource falls through to Package, so both take the same path.
				case ItemType.Resource:

				case ItemType.Package:
					func_UseResourceAndPackage_hx();
					break;
				case ItemType.HeroPower:
					UseHeroItem_DecideHero();
					break;
				case ItemType.Throne:
				case ItemType.ChangeCloth:
					// Called without an argument, so changeCloth is false and a Throne item opens
					// the throne panel before the request is sent.
					UseSkinItem();
					break;
				case ItemType.ChangeName:
					UseNameItem(CurrentItem.itemId);
					break;
				case ItemType.WifePower:
					UseWifeItem_DecideNumber();
					break;
				case ItemType.ChangeHead:
					UseIconItem();
					break;
				case ItemType.Join:
					func_Join_hx();
					break;

				default:
					break;
			}
		}
		else if (mode == Mode.Skin)
		{
			// Skin mode skips both the confirmation dialog and the type switch, and always sends
			// the request as a clothing change, so the throne panel never opens from here.
			DoUseSkinItem(CurrentItem.itemId, true);
		}
	}

	void func_Join_hx()
    {
		// The handler is built with no arguments, so nothing from CurrentItem goes into this
		// request.
		GvGJoinHandler handler = new GvGJoinHandler();
		handler.func_Send_hx();
	}

	void func_UseResourceAndPackage_hx()
	{
		//先判断数量，如果小于5，则直接使用，不需要打开选择数量
		if(CurrentItem.InventoryNumber < 5)
		{
			DoUseResourceAndPackage(1);
		}
		else
		{
			// The picker gets the full held count as its upper bound; if the dialog returns yes as
			// false, nothing is sent.
			UseItemMultipleVC.Show(CurrentItem.itemId, CurrentItem.InventoryNumber, (bool yes, int _useNumber)=>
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
			PropsUseHandler handler = new PropsUseHandler(CurrentItem.itemId, number, (success, _ret) => {
				if (success)
				{
					UISoundHelper.Inst.PlayAddResAC();
					// On success the reply is cast to the resource-and-props body, and its add
					// entries drive riseItemMaker's rise animation; a failure shows nothing here.
					var ret = (PropsUseHandler.RetBody_ResAndProps)_ret;
					riseItemMaker.SetItems(ret.add);
					riseItemMaker.Rise();
				}
			}, String.Empty);
			handler.func_Send_hx();
		}
	}

	/// <summary>
	/// 使用皮肤类道具
	/// </summary>
	private void UseSkinItem(bool changeCloth = false )
	{
		// The dialog's count is ignored; SendSkinItmeHandler always uses 1.
		UseItemSingleVC.Show(CurrentItem.itemId, String.Empty, (yes, useNumber) => {
			if (yes)
			{
				DoUseSkinItem(CurrentItem.itemId, changeCloth);
			}
		});
	}

	/// <summary>
	/// 使用武将形象类道具
	/// </summary>
	private void UseIconItem()
	{
		// Sets up the shared create-player screen in icon-change style with this item's id before
		// switching state, so the screen opens already configured.
		CommonObjects.Inst.createPlayer.Component.Style = CreatePlayerVC.EStyle.ChangeIcon;
		CommonObjects.Inst.createPlayer.Component.itemId = CurrentItem.itemId;

		GameStateManager.Inst.ToState(GameStateEnum.CreatePlayer);
	}

	/// <summary>
	/// 改名字道具的使用
	/// </summary>
	/// <param name="_itemId"></param>
	private void UseNameItem(string _itemId)
	{
		NameWindowVC.Show(this.SetNameDel);
	}

	/// <summary>
	/// Called back by the name window. On confirm it sends the chosen name with CurrentItem's id
	/// and a count of 1; on cancel nothing is sent.
	/// </summary>
	private void SetNameDel(bool _yes,string _name)
	{
		if (_yes)
		{
			PropsUseHandler handler = new PropsUseHandler(CurrentItem.itemId, string.Empty, string.Empty, 1, _name, "", (success, ret) =>
			{
				if (success)
				{
					MessageVC.Show("修改成功");
				}
			},String.Empty);
			handler.func_Send_hx();
		}
	}

	/// <summary>
	/// A Throne item that is not sent as a clothing change first opens throneInfo, and the speak
	/// text it returns travels with the request; every other case sends at once with an empty speak
	/// text.
	/// </summary>
	private void DoUseSkinItem(string itemId, bool changeCloth = false)
	{
		class_Config_ItemEntry_hx itemCfg = ConfigManager.Inst.FindItem(itemId);
		if (itemCfg.itemType==ItemType.Throne&&!changeCloth)
		{
			throneInfo.Show((_speak) =>
			{
				SendSkinItmeHandler(itemId, _speak, changeCloth);
			});

		}
		else
		{
			SendSkinItmeHandler(itemId, String.Empty, changeCloth);
		}
	}

	private void SendSkinItmeHandler(string itemId,string _speak,bool _changeCloth = false)
	{
		// The count is fixed at 1, and the change-cloth flag is set on the handler before sending
		// only when requested.
		PropsUseHandler handler = new PropsUseHandler(itemId, 1, (success, ret) => {
			if (success)
			{
				MessageVC.Show("使用成功");
			}
		},_speak);
		if (_changeCloth)
		{
			handler.SetIsChangeCloth(true);
		}
		handler.func_Send_hx();
	}

	/// <summary>
	/// A comparison that puts the higher value first, using the hero stat picked by the item's
	/// mk_type (1 property through 7 skillExp). For example, with mk_type 2 and forces 80 and 60 it
	/// returns -1, so the hero with 80 comes first. An unknown mk_type leaves both values at 0, so
	/// every pair compares as equal.
	/// </summary>
	private int Hero_Camparison(string a, string b)
	{
		var r_a = RecordManager.Inst.func_FindHeroRecord_hx(a);
		var r_b = RecordManager.Inst.func_FindHeroRecord_hx(b);
		long a_value = 0;
		long b_value = 0;
		if (CurrentItem!=null)
		{
			switch (CurrentItem.itemConfig.mk_type)
			{
				case 1:
					a_value = r_a.property;
					b_value = r_b.property;
					break;
				case 2:
					a_value = r_a.force;
					b_value = r_b.force;
					break;
				case 3:
					a_value = r_a.intelligence;
					b_value = r_b.intelligence;
					break;
				case 4:
					a_value = r_a.political;
					b_value = r_b.political;
					break;
				case 5:
					a_value = r_a.charm;
					b_value = r_b.charm;
					break;
				case 6:
					a_value = r_a.bookExp;
					b_value = r_b.bookExp;
					break;
				case 7:
					a_value = r_a.skillExp;
					b_value = r_b.skillExp;
					break;
				default:
					break;
			}
			
		}
		if (a_value > b_value)
		{
			return -1;
		}
		else if (a_value < b_value)
		{
			return 1;
		}
		else
		{
			return 0;
		}
	}

	private void UseHeroItem_DecideHero()
	{
		string heroId = String.Empty;
		class_Config_ItemEntry_hx itemCfg = ConfigManager.Inst.FindItem(CurrentItem.itemId);
		// Random-hero items skip the hero choice and go straight to the count step with an empty
		// hero id.
		if (itemCfg.isRandomHeroItem)
		{
			UseHeroItem_DecideNumber(String.Empty);
		}
		else
		{
			// The list shows each hero's level and the stat named by heroPropName, bound to the
			// path Hero. followed by heroPropPath; the hero picked there is carried into
			// UseHeroItem_DecideNumber.
			heroList.gameObject.SetActive(true);
			String cardHeader = String.Format("{0} x{1}", CurrentItem.Name, CurrentItem.InventoryNumber);
			String cardDesc = String.Format("{0}+{1}", CurrentItem.itemConfig.heroPropName, CurrentItem.itemConfig.mk);
			List<HeroListCardVC.HeroPropItem> list = new List<HeroListCardVC.HeroPropItem>();
			list.Add(new HeroListCardVC.HeroPropItem("等级：", "Hero.Level"));
			list.Add(new HeroListCardVC.HeroPropItem(String.Format("{0}: ", itemCfg.heroPropName), String.Format("Hero.{0}", itemCfg.heroPropPath)));
			heroList.SetDataWithItemId(
				CurrentItem.itemId,
				cardDesc,
				list.ToArray(),
				(_heroId) => {
					heroId = _heroId;
					UseHeroItem_DecideNumber(heroId);
				},
				Hero_Camparison);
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
			// The lambda captures heroId, so the count chosen later still applies to the hero
			// picked earlier.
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
					// Random-hero results open the shared multi-role reward popup; targeted items
					// instead play the stat gain on the chosen hero's card in heroList.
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

	/// <summary>
	/// 妻子道具选择数量
	/// </summary>
	private void UseWifeItem_DecideNumber()
	{
		//先判断数量，如果小于5，则直接使用，不需要打开选择数量
		if (CurrentItem.InventoryNumber < 5)
		{
			DoUseWifeItem(1);
		}
		else
		{
			UseItemMultipleVC.Show(CurrentItem.itemId, CurrentItem.InventoryNumber, (bool yes, int _useNumber) =>
			{
				if (yes)
				{
					DoUseWifeItem(_useNumber);
				}
			});
		}
	}

	/// <summary>
	/// 执行妻子道具使用的逻辑
	/// </summary>
	/// <param name="_useNumber"></param>
	private void DoUseWifeItem(int _useNumber)
	{
		class_Config_ItemEntry_hx itemCfg = ConfigManager.Inst.FindItem(CurrentItem.itemId);
		if (_useNumber > 0)
		{
			PropsUseHandler handler = new PropsUseHandler(CurrentItem.itemId, String.Empty, String.Empty, _useNumber, String.Empty, String.Empty, (success, ret) =>
			{
				if (success)
				{
					UISoundHelper.Inst.PlayAddResAC();
					var retBody = (PropsUseHandler.RetBody_RandomWife)ret;
					// Only random-wife items show a result popup; for other wife items a success
					// only plays the sound here.
					if (itemCfg.isRandomWifeItem)
					{
						CommonObjects.Inst.multiRoleReward.Component.SetDataForPropsRet(CurrentItem.itemId, _useNumber, retBody);
						CommonObjects.Inst.multiRoleReward.Component.gameObject.SetActive(true);
					}
				}
			},String.Empty);
			handler.func_Send_hx();
		}
	}
}
