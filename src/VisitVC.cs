/*
 * Drives a visit screen and its side panels. VisitVC copies visit counters from the player record
 * in OnChange, adds one visit per elapsed recovery slot in Update, and sends visit, batch-visit,
 * restore and relief requests through VisitHandler. A single visit scrolls to the matching
 * building and plays its tween before the meeting window opens. A batch visit hands its reply to
 * VisitOneKeyReportVC, which reveals one VisitOneKeyReportItemVC line at a time and then calls
 * back so each met wife is shown in turn. BuildingInfoVC fills pooled BuildingInfoCardVC cards,
 * FanFangZiVC swaps in a card copy, and AwardWifeItemVC turns an item-use reply into RewardRiser
 * lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using M4u;
using UnityEngine;
using UnityEngine.UI;
using XLua;

/// <summary>
/// Uses one item on one wife. SetData must run before OnClick_Use, because Item is only created in
/// TryInit and the click reads its inventory count.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class AwardWifeItemVC : M4uContextMonoBehaviour
{
	// the wife to award
	string wifeId = string.Empty;

	// the item to award by
	string itemId = string.Empty;

	/// <summary>
	/// Receives one line per positive stat gain from the reward reply and animates them.
	/// </summary>
	public RewardRiser rewardRiser;

	/// <summary>
	/// Guards TryInit so Item is built once, and later SetData calls reuse the same ItemVM.
	/// </summary>
	bool inited;
	public ItemVM Item { get; set; }

	public void TryInit()
	{
		if (!inited)
		{
			inited = true;
			Item = new ItemVM();
		}
	}

	public void SetData(string _wifeId, string _itemId)
	{
		this.wifeId = _wifeId;
		this.itemId = _itemId;
		TryInit();
		// TryInit runs first so Item is non-null here, even on the first call.
		Item.SetData(_itemId);
	}

	public void OnClick_Use()
	{
		// The local inventory count is checked before anything is sent. At zero or below, only a
		// message is shown and no request goes out.
		if (Item.InventoryNumber > 0)
		{
			// The reply callback runs later. It uses the wife and item ids passed to SetData at
			// the time of this click.
			class_WifeHandler_hx handler = new class_WifeHandler_hx(class_WifeHandler_hx.Module.reward, (success, retObj) =>
			{
				if (success)
				{
					class_WifeHandler_hx.class_RetBody_reward_hx retData = (class_WifeHandler_hx.class_RetBody_reward_hx)retObj;

					// Each wife entry adds up to two lines, one per positive stat. For example,
					// attraction 5 and intimacy 0 give a single line of 5, and zero or negative
					// gains add nothing.
					foreach (var iter in retData.add)
					{
						if (iter.Value.attraction > 0)
						{
							rewardRiser.AddThing(TextRes.Get("WifePropName_Attraction"), iter.Value.attraction);
						}
						if (iter.Value.intimacy > 0)
						{
							rewardRiser.AddThing(TextRes.Get("WifePropName_Intimacy"), iter.Value.intimacy);
						}
					}

					// Rise is only called when the previous run has ended. A reply that arrives
					// during a running animation adds its lines but does not call Rise again.
					if (rewardRiser.IsRiseEnded())
					{
						rewardRiser.Rise();
					}
				}
			}, this.wifeId, this.itemId);
			handler.func_Send_hx();
		}
		else
		{
			MessageVC.Show("缺少道具");
		}
	}
}

/// <summary>
/// Shows a copy of a given card inside cardParent. AnimEnd hides the whole panel.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class FanFangZiVC : M4uContextMonoBehaviour
{
	// the card is there
	public Transform cardParent;

	/// <summary>
	/// cardParent needs at least one child, because GetChild(0) is read without a check. Unity's
	/// Destroy is deferred to the end of the frame, so the old card still exists during this call.
	/// </summary>
	public void Show(GameObject card)
	{
		// remove the old one
		Destroy(cardParent.GetChild(0).gameObject);

		// instantiate a new one
		var newCard = GameObject.Instantiate(card, cardParent);
		// Copies the world position, so the copy sits over the original although it has a new
		// parent.
		newCard.transform.position = card.transform.position;
	}

	public void AnimEnd()
	{
		gameObject.SetActive(false);
	}
}

/// <summary>
/// Fills a building window with its name and with pooled cards: role cards first, then wife cards.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class BuildingInfoVC : M4uContextMonoBehaviour
{
	// the container for cards
	public UIItemAlloter alloter;

	public M4uProperty<string> buildingName = new M4uProperty<string>();

	public string BuildingName
	{
		get { return buildingName.Value; }
		set { buildingName.Value = value; }
	}

	public void SetData(string buildingId)
	{
		// Pooled cards are reset first so cards from an earlier building do not remain. If the
		// building id is unknown, the window stays empty and the name keeps its previous value.
		alloter.ResetAllItems();

		var cfg = ConfigManager.Inst.config_buildingTable.FindBuilding(buildingId);
		if (cfg != null)
		{
			this.BuildingName = cfg.name;

			// make role cards
			var roles = ConfigManager.Inst.config_visitTable.FindRolesByBuilding(buildingId);
			// Roles are made before wives, so roles come first in the order FindAvailableItem
			// hands out items.
			for (int i = 0; i < roles.Count; i++)
			{
				MakeCard(false, roles[i]);
			}

			// make wife cards
			var wives = ConfigManager.Inst.config_WifeTable.FindWivesByBuilding(buildingId);
			for (int i = 0; i < wives.Count; i++)
			{
				MakeCard(true, wives[i]);
			}
		}
	}

	// make a role or wife card
	void MakeCard(bool isWife, string id)
	{
		// When the pool has no free item, this id is dropped, so no card appears for it.
		var card = alloter.FindAvailableItem();
		if (card != null)
		{
			card.SetActive(true);
			var vc = card.GetComponent<BuildingInfoCardVC>();
			// A card without BuildingInfoCardVC is activated but keeps whatever data it had
			// before.
			if (vc != null)
			{
				if (isWife)
				{
					vc.SetDataWithWife(id);
				}
				else
				{
					vc.SetDataWithRole(id);
				}
			}
		}
	}
}



/// <summary>
/// One card in the building window. Both setters fill the same bound properties. Roles and wives
/// differ in which texture they use, the unlock text and the IsWife flag.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class BuildingInfoCardVC : M4uContextMonoBehaviour
{
	public M4uProperty<string> roleName = new M4uProperty<string>();
	public M4uProperty<string> roleTitle = new M4uProperty<string>();
	public M4uProperty<string> roleIntroduce = new M4uProperty<string>();
	public M4uProperty<Sprite> roleTexture = new M4uProperty<Sprite>();
	public M4uProperty<string> unlockDesc = new M4uProperty<string>();
	public M4uProperty<bool> isWife = new M4uProperty<bool>();

	public string RoleName
	{
		get { return roleName.Value; }
		set { roleName.Value = value; }
	}

	public string RoleTitle
	{
		get { return roleTitle.Value; }
		set { roleTitle.Value = value; }
	}

	public string RoleIntroduce
	{
		get { return roleIntroduce.Value; }
		set { roleIntroduce.Value = value; }
	}

	public Sprite RoleTexture
	{
		get { return roleTexture.Value; }
		set { roleTexture.Value = value; }
	}

	public string UnlockDesc
	{
		get { return unlockDesc.Value; }
		set { unlockDesc.Value = value; }
	}

	public bool IsWife
	{
		get { return isWife.Value; }
		set { isWife.Value = value; }
	}

	public void SetDataWithRole(string roleId)
	{
		var cfg = ConfigManager.Inst.FindRole(roleId);
		// For an unknown role id, the method returns at once and the card keeps its previous
		// values.
		if (cfg == null) return;

		this.RoleName = cfg.name;
		this.RoleTitle = cfg.title;
		this.RoleIntroduce = cfg.introduce;
		this.RoleTexture = cfg.drawTexture;
		// Roles have no unlock text. It is cleared so a reused card does not keep a wife's text.
		this.UnlockDesc = string.Empty;
		this.IsWife = false;
	}

	public void SetDataWithWife(string wifeId)
	{
		var cfg = ConfigManager.Inst.FindWife(wifeId);
		if (cfg == null) return;

		this.RoleName = cfg.name;
		this.RoleTitle = cfg.title;
		this.RoleIntroduce = cfg.introduce;
		// Wives use the icon texture, while roles use the draw texture.
		this.RoleTexture = cfg.iconTexture;
		this.UnlockDesc = MakeUnlockDesc(cfg);
		this.IsWife = true;
	}

	/// <summary>
	/// Picks the unlock text from luck_tp. For three of the methods, unlockArray[0] holds the
	/// threshold: a level number, a power value or a VIP level. The Travel method needs no value.
	/// Any method not listed returns an empty string.
	/// </summary>
	string MakeUnlockDesc(class_Config_WifeTable_hx.class_Entry_hx cfg)
	{
		string text = string.Empty;
		switch (cfg.luck_tp)
		{
			case class_Config_WifeTable_hx.UnlockMethod.GuanzhiLevel:
				// The first unlock value is turned into a level number and looked up, so the text
				// shows the level's display name rather than the number.
				var cfg_l = ConfigManager.Inst.FindPlayerLevel(Convert.ToInt32(cfg.unlockArray[0]));
				text = string.Format("官职达到{0}解锁", cfg_l.level_name);
				break;
			case class_Config_WifeTable_hx.UnlockMethod.Travel:
				text = "拜访事件：有机会获得美女";
				break;
			case class_Config_WifeTable_hx.UnlockMethod.Power:
				text = string.Format("势力达到{0}解锁", cfg.unlockArray[0]);
				break;
			case class_Config_WifeTable_hx.UnlockMethod.Vip:
				text = string.Format("VIP{0}福利", cfg.unlockArray[0]);
				break;
		}
		return text;
	}
}

/// <summary>
/// One line of the batch report. Type lets the bound view tell resource, meeting and intimacy lines
/// apart.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class VisitOneKeyReportItemVC : M4uContextMonoBehaviour
{
	public enum ReportType
	{
		Resource = 0,
		Meet = 1,
		Intimacy = 2,
	}

	/// <summary>
	/// Private bound values, exposed through Type and TextContent.
	/// </summary>
	M4uProperty<ReportType> type = new M4uProperty<ReportType>();
	M4uProperty<string> textContent = new M4uProperty<string>();

	public ReportType Type
	{
		get { return type.Value; }
		set { type.Value = value; }
	}

	public string TextContent
	{
		get { return textContent.Value; }
		set { textContent.Value = value; }
	}

	public void SetResource(ResourceType _resType, long _number)
	{
		this.Type = ReportType.Resource;
		// Produces the resource's display name, a plus sign and the amount, e.g. name + 500.
		this.TextContent = string.Format("{0} + {1}", CommonFunctions.GetResName(_resType), _number);
	}

	public void SetIntimacy(string _wifeId, int _number)
	{
		this.Type = ReportType.Intimacy;
		var cfg = ConfigManager.Inst.FindWife(_wifeId);
		// For an unknown wife, Type still changes but TextContent keeps its earlier text.
		if (cfg != null)
		{
			this.TextContent = string.Format("{0} {1} + {2}", cfg.name, TextRes.Get("WifePropName_Intimacy"), _number);
		}
	}

	public void SetMeet(string _wifeId)
	{
		this.Type = ReportType.Meet;
		var cfg = ConfigManager.Inst.FindWife(_wifeId);
		if (cfg != null)
		{
			// This is called once per meeting count, so a wife met 3 times gives 3 identical
			// lines.
			this.TextContent = string.Format("{0} 对你产生好感！", cfg.name);
		}
	}
}

/// <summary>
/// Builds one report line per gain in a batch visit reply. It then reveals the lines one by one
/// with a sound, and finally calls the caller back.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class VisitOneKeyReportVC : MonoBehaviour
{
	/// <summary>
	/// Lines in creation order, which is also the order DoShowReport reveals them. The list is
	/// cleared on every ShowReport.
	/// </summary>
	List<VisitOneKeyReportItemVC> items = new List<VisitOneKeyReportItemVC>();
	public UIItemAlloter alloter;
	VisitHandler.RetBody_meet data;
	/// <summary>
	/// Called once all lines are revealed and a further 2 seconds have passed.
	/// </summary>
	System.Action onReportOver;

	/// <summary>
	/// Loaded once in TryInit and played for each revealed line.
	/// </summary>
	AudioClip resAC;
	bool inited;
	public GameObject bg;

	void TryInit()
	{
		if (!inited)
		{
			inited = true;
			resAC = ResourceManager.Inst.Load<AudioClip>("sound/common/GetRes");
		}
	}

	void OnEnable()
	{
		TryInit();
		// The background starts hidden. DoShowReport turns it on while the lines play.
		bg.SetActive(false);
	}

	public void ShowReport(VisitHandler.RetBody_meet _data, System.Action _onReportOver)
	{
		TryInit();
		this.data = _data;
		this.onReportOver = _onReportOver;
		alloter.ResetAllItems();
		this.items.Clear();

		// for resources
		foreach (var iter in data.add.record)
		{
			// Only positive amounts get a line. Keys must be ResourceType names. Enum.Parse throws
			// for an unknown name, which is logged and skipped. The item is made after the parse,
			// so a bad key leaves no empty line, and the loop goes on with the other keys.
			if (iter.Value > 0)
			{
				try
				{
					var resType = (ResourceType)Enum.Parse(typeof(ResourceType), iter.Key);
					GetNewItem().SetResource(resType, iter.Value);
				}
				catch
				{
					Debug.LogErrorFormat("Invalid resource type: {0}", iter.Key);
				}
			}
		}

		// for wife
		foreach (var iter in data.add.wife)
		{
			if (iter.Value.meet > 0)
			{
				// One meeting line per meeting, for example meet 2 gives two lines.
				for (int i = 0; i < iter.Value.meet; i++)
				{
					GetNewItem().SetMeet(iter.Key);
				}
			}
			if (iter.Value.intimacy > 0)
			{
				// A single line carries the wife's whole intimacy gain.
				GetNewItem().SetIntimacy(iter.Key, iter.Value.intimacy);
			}
		}

		alloter.ClearInValidItems();
		// Every new line is hidden so the coroutine can reveal them one at a time.
		for (int i = 0; i < items.Count; i++)
		{
			items[i].gameObject.SetActive(false);
		}

		StartCoroutine(DoShowReport());
	}

	/// <summary>
	/// All lines are made here, so items always mirrors the objects created in this report. The
	/// pooled prefab must carry VisitOneKeyReportItemVC.
	/// </summary>
	VisitOneKeyReportItemVC GetNewItem()
	{
		var item = alloter.MakeNewItem();
		var vc = item.GetComponent<VisitOneKeyReportItemVC>();
		this.items.Add(vc);
		return vc;
	}

	/// <summary>
	/// Timing is 0.25 s per line plus 2 s before the callback. For example, 4 lines take 3 s. The
	/// background is hidden only after the callback has run.
	/// </summary>
	System.Collections.IEnumerator DoShowReport()
	{
		bg.SetActive(true);
		for (int i = 0; i < items.Count; i++)
		{
			items[i].gameObject.SetActive(true);
			UISoundHelper.Inst.PlaySE(resAC);
			yield return new WaitForSeconds(0.25f);
		}
		yield return new WaitForSeconds(2);
		if (onReportOver != null)
		{
			onReportOver();
		}
		bg.SetActive(false);
	}
}

/// <summary>
/// Screen controller for visits. Counters mirror the player record in OnChange, and Update advances
/// Times locally as recovery slots pass.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class VisitVC : M4uContextMonoBehaviour
{
	#region One key report
	public VisitOneKeyReportVC onkeyReport;
	#endregion

	/// <summary>
	/// Length of one recovery slot in seconds, read from config. Update divides by it, so it has to
	/// be positive.
	/// </summary>
	int refreshTime;
	/// <summary>
	/// Item id used to restore visits. It is read from config once and used for the count check and
	/// the dialog.
	/// </summary>
	string restoreItemId;

	/// <summary>
	/// Filled by ShoowMeetingWindow or the one-by-one coroutine, and shown at the end of FanFangZi.
	/// </summary>
	public MeetingWindowVC meetingWindow;

	// for auto relief
	public GameObject relieveWindow;

	// the resource values
	public M4uProperty<int> luckIconNumber = new M4uProperty<int>();
	public M4uProperty<string> countDown = new M4uProperty<string>();
	public M4uProperty<int> times = new M4uProperty<int>();
	public M4uProperty<int> maxTimes = new M4uProperty<int>();
	public M4uProperty<int> cost = new M4uProperty<int>();
	public M4uProperty<int> luck = new M4uProperty<int>();
	public M4uProperty<int> autoRelieveLuck = new M4uProperty<int>();
	public M4uProperty<bool> autoUseCopper = new M4uProperty<bool>();
	public M4uProperty<bool> autoUseFood = new M4uProperty<bool>();
	public M4uProperty<int> relieveCopperNumber = new M4uProperty<int>();
	public M4uProperty<int> relieveFoodNumber = new M4uProperty<int>();
	public M4uProperty<int> relieveGoldNumber = new M4uProperty<int>();

	/// <summary>
	/// Luck each relief type adds, read from config on every OnChange and shown by luckRewardRiser
	/// after a successful relief.
	/// </summary>
	public M4uProperty<int> copperRelieveLuck = new M4uProperty<int>();
	public M4uProperty<int> foodRelieveLuck = new M4uProperty<int>();
	public M4uProperty<int> goldRelieveLuck = new M4uProperty<int>();

	public M4uProperty<int> vipLimit = new M4uProperty<int>();
	public M4uProperty<int> freeTimes = new M4uProperty<int>();
	public M4uProperty<bool> showButtons = new M4uProperty<bool>();
	/// <summary>
	/// Set in OnEnable from the player's VIP level against VipLimit.
	/// </summary>
	M4uProperty<bool> showOneKey = new M4uProperty<bool>();
	M4uProperty<bool> usingOneKey = new M4uProperty<bool>();

	M4uProperty<int> freeLuckPerDay = new M4uProperty<int>();

	/// <summary>
	/// Update calls TryInit every frame, so this flag keeps the record subscription and config
	/// reads to one time.
	/// </summary>
	bool inited;

	public PlayerVM Player { get; set; }

	public int VipLimit
	{
		get { return vipLimit.Value; }
		set { vipLimit.Value = value; }
	}

	public int LuckIconNumber
	{
		get { return luckIconNumber.Value; }
		set { luckIconNumber.Value = value; }
	}

	public string CountDown
	{
		get { return countDown.Value; }
		set { countDown.Value = value; }
	}

	public int Times
	{
		get { return times.Value; }
		set { times.Value = value; }
	}

	public int MaxTimes
	{
		get { return maxTimes.Value; }
		set { maxTimes.Value = value; }
	}

	public int Cost
	{
		get { return cost.Value; }
		set { cost.Value = value; }
	}

	public int Luck
	{
		get { return luck.Value; }
		set { luck.Value = value; }
	}

	public int AutoRelieveLuck
	{
		get { return autoRelieveLuck.Value; }
		set { autoRelieveLuck.Value = value; }
	}

	public bool AutoUseCopper
	{
		get { return autoUseCopper.Value; }
		set { autoUseCopper.Value = value; }
	}

	public bool AutoUseFood
	{
		get { return autoUseFood.Value; }
		set { autoUseFood.Value = value; }
	}

	public int RelieveCopperNumber
	{
		get { return relieveCopperNumber.Value; }
		set { relieveCopperNumber.Value = value; }
	}

	public int RelieveFoodNumber
	{
		get { return relieveFoodNumber.Value; }
		set { relieveFoodNumber.Value = value; }
	}

	public int RelieveGoldNumber
	{
		get { return relieveGoldNumber.Value; }
		set { relieveGoldNumber.Value = value; }
	}

	public int CopperRelieveLuck
	{
		get { return copperRelieveLuck.Value; }
		set { copperRelieveLuck.Value = value; }
	}

	public int FoodRelieveLuck
	{
		get { return foodRelieveLuck.Value; }
		set { foodRelieveLuck.Value = value; }
	}

	public int GoldRelieveLuck
	{
		get { return goldRelieveLuck.Value; }
		set { goldRelieveLuck.Value = value; }
	}

	public int FreeTimes
	{
		get { return freeTimes.Value; }
		set { freeTimes.Value = value; }
	}

	public bool ShowButtons
	{
		get { return showButtons.Value; }
		set { showButtons.Value = value; }
	}

	public bool ShowOneKey
	{
		get { return showOneKey.Value; }
		set { showOneKey.Value = value; }
	}

	public bool UsingOneKey
	{
		get { return usingOneKey.Value; }
		set { usingOneKey.Value = value; }
	}

	public int FreeLuckPerDay
	{
		get { return freeLuckPerDay.Value; }
		set { freeLuckPerDay.Value = value; }
	}

	void TryInit()
	{
		if (!inited)
		{
			Player = new PlayerVM();
			inited = true;
			// The subscription is added once here and removed in OnDestroy.
			RecordManager.Inst.onRecordChange += OnChange;
			this.restoreItemId = ConstantConfigManager.Inst.GetValue<string>("DF_VISIT_RESET_PROPS");
			this.refreshTime = ConstantConfigManager.Inst.GetValue<int>("DF_VISIT_REFRENSH");
		}
	}

	void OnDestroy()
	{
		// Removing the handler stops the record manager from calling OnChange on a destroyed
		// screen.
		RecordManager.Inst.onRecordChange -= OnChange;
	}

	/// <summary>
	/// Hides every popup and the animation mask, lets the buildings scroll again and turns the batch
	/// toggle off each time the screen opens, so a leftover window, mask or stopped scroll from a
	/// previous visit cannot block input.
	/// </summary>
	void OnEnable()
	{
		meetingWindow.gameObject.SetActive(false);
		relieveWindow.SetActive(false);
		fanFangZi.gameObject.SetActive(false);
		buildingInfo.gameObject.SetActive(false);
		// The report object is activated so its OnEnable hides its background, and it can later
		// run a coroutine, which Unity only allows on active objects.
		onkeyReport.gameObject.SetActive(true);

		OnChange();
		ShowButtons = true;
		// The batch toggle is shown from the VIP level VipLimit that OnChange read from config.
		ShowOneKey = RecordManager.rec.vipLevel >= VipLimit;
		onekeyToggle.isOn = false;
		UsingOneKey = false;
		buttonMask.SetActive(false);
		scroll.enabled = true;
	}

	/// <summary>
	/// Copies the visit map and VIP data into bound properties. It does nothing while the player
	/// record is null.
	/// </summary>
	void OnChange()
	{
		if (RecordManager.rec == null) return;

		var map = RecordManager.rec.visitMap;

		Times = map.times;
		MaxTimes = map.limit;
		Luck = map.luck;
		// One icon per started ten points of luck. For example, 75 gives ceil(7.5) = 8, 1 gives 1
		// and 0 gives 0.
		LuckIconNumber = Mathf.CeilToInt(Luck / 10f);

		RelieveCopperNumber = Cost;
		RelieveFoodNumber = Cost;
		// Base time from which Update counts recovery slots.
		startRecoverTime = map.time;

		// Gold relief price by luck tier: up to 60 costs 10, 61 to 80 costs 30, above 80 costs 50.
		// For example, luck 70 costs 30.
		if (Luck <= 60)
		{
			RelieveGoldNumber = 10;
		}
		else if (Luck <= 80)
		{
			RelieveGoldNumber = 30;
		}
		else
		{
			RelieveGoldNumber = 50;
		}

		CopperRelieveLuck = ConstantConfigManager.Inst.GetValue<int>("DF_VISIT_ANGEL_NUM");
		FoodRelieveLuck = ConstantConfigManager.Inst.GetValue<int>("DF_VISIT_ANGEL_NUM");
		GoldRelieveLuck = ConstantConfigManager.Inst.GetValue<int>("DF_VISIT_LUCK_NUM");

		VipLimit = ConstantConfigManager.Inst.GetValue<int>("DF_VISIT_UNLOCK_ONEKEY");

		// Free gold reliefs left today. When the VIP data is missing this is 0, and the gold
		// button then asks for gold.
		if (RecordManager.rec.VipMap != null && RecordManager.rec.VipMap.meet != null)
		{
			FreeTimes = RecordManager.rec.VipMap.meet.luck_less;
		}
		else
		{
			FreeTimes = 0;
		}

		// 获得每日免费运势重置
		var vipInfo = ConfigManager.Inst.config_VipList.Find(RecordManager.rec.vipLevel);
		// With no VIP table entry for this level, FreeLuckPerDay keeps its previous value.
		if (vipInfo != null)
		{
			FreeLuckPerDay = vipInfo.luck;
		}

		// Resetting the stamp makes Update count slots from this point, not from before the record
		// refresh.
		this.lastUpdateTime = CommonFunctions.GetTimeStamp(true);
	}

	long startRecoverTime;
	long lastUpdateTime;

	/// <summary>
	/// Example: refreshTime 600, startRecoverTime 1000, now 2300. The elapsed time is 1300, 1300 %
	/// 600 = 100, so till = 500 s. The current slot index is 2. If the last update was at 2150
	/// (index 1), Times rises by one, but never above MaxTimes.
	/// </summary>
	public void Update()
	{
		TryInit();
		var now = NetConfigManager.Inst.SimServerTime;
		// Seconds left until the current slot counted from startRecoverTime ends.
		var till = this.refreshTime - (now - this.startRecoverTime) % this.refreshTime;

		// Comparing slot indices adds at most one visit per frame, however many slots have passed.
		var lastIndex = (int)((this.lastUpdateTime - startRecoverTime)/this.refreshTime);
		var curIndex = (int)((now - startRecoverTime)/this.refreshTime);
		if (curIndex > lastIndex)
		{
			if (Times < MaxTimes)
			{
				Times++;
			}
		}
		this.lastUpdateTime = now;

		// The countdown text is only refreshed while no visits are left. Example: till 3725 shows
		// 01:02:05.
		if (Times <= 0)
		{
			int h = (int)till / 3600;
			int m = (int)(till % 3600) / 60;
			int s = (int)till % 60;
			CountDown = string.Format("{0:00}:{1:00}:{2:00}", h, m, s);
		}
	}

	public void OnClick_Restore()
	{
		// The item count is checked before the dialog opens. Confirming sends the restore request.
		if (RecordManager.Inst.func_GetPropsNumber_hx(restoreItemId) > 0)
		{
			UseItemSingleVC.Show(this.restoreItemId, "恢复体力", (yes, number)=> 
			{
				if (!yes) return;

				DoRestore();
			});
		}
		else
		{
			MessageVC.Show("道具不足");
		}
	}

	/// <summary>
	/// Shows a message on success. This method itself changes no counters.
	/// </summary>
	void DoRestore()
	{
		VisitHandler c2s_restore = new VisitHandler(VisitHandler.Module.restore, (success, retBody) =>
		{
			if (success)
			{
				MessageVC.Show("恢复成功");
			}
		});
		c2s_restore.func_Send_hx();
	}

	/// <summary>
	/// Reads the toggle itself rather than UsingOneKey to choose between a batch visit and a single
	/// visit.
	/// </summary>
	public void OnClick_Visit()
	{
		if (onekeyToggle.isOn)
		{
			DoOneKey();
		}
		else
		{
			DoVisit();
		}
	}

	void DoVisit()
	{
		// No request is sent once the locally counted visits reach zero.
		if (Times <= 0) return;

		VisitHandler visit = new VisitHandler(VisitHandler.Module.meet, (success, retObj) =>
		{
			if (success)
			{
				ShoowMeetingWindow((VisitHandler.RetBody_meet)retObj);
			}
		}, MakeExtension());
		visit.func_Send_hx();
	}

	public void OnToggleChanged_OneKey(bool isOn)
	{
		UsingOneKey = isOn;
	}

	/// <summary>
	/// up defaults to 90 when nothing is saved. key encodes the two saved flags: both give all, one
	/// gives its resource name, neither gives an empty string.
	/// </summary>
	VisitHandler.PostBody.Extension MakeExtension()
	{
		var extension = new VisitHandler.PostBody.Extension();
		extension.up = LocalSaveManager.Inst.GetInt(LocalSaveManager.AUTO_RELIEVE_VALUE, 90);
		bool copper = LocalSaveManager.Inst.GetBool(LocalSaveManager.AUTO_RELIEVE_COPPER, false);
		bool food = LocalSaveManager.Inst.GetBool(LocalSaveManager.AUTO_RELIEVE_FOOD, false);
		if (copper && food)
		{
			extension.key = "all";
		}
		else if (copper)
		{
			extension.key = "copper";
		}
		else if (food)
		{
			extension.key = "food";
		}
		else
		{
			extension.key = string.Empty;
		}
		return extension;
	}

	/// <summary>
	/// On success, the batch report plays first. Its callback then starts the one-by-one meeting
	/// windows.
	/// </summary>
	void DoOneKey()
	{
		if (Times <= 0) return;

		VisitHandler onekey = new VisitHandler(VisitHandler.Module.onekey, (success, retBody) =>
		{
			if (success)
			{
				var retData = (VisitHandler.RetBody_meet)retBody;
				onkeyReport.ShowReport(retData, ()=> 
				{
					StartCoroutine(ShowWifeMeetingWindow1By1(retData));
				});

			}
		}, MakeExtension());
		onekey.func_Send_hx();
	}

	public int FoundRoleByResource(int change)
	{
		return 0;
	}

	/// <summary>
	/// Only the first wife, resource or unlocked wife entry is shown; the loops break after one item.
	/// Wives take priority over resources, resources over unlocks, and with none of them a zero
	/// soldier result is shown.
	/// </summary>
	public void ShoowMeetingWindow(VisitHandler.RetBody_meet meet)
	{
		if (meet.add.wife.Count > 0)
		{
			foreach (var iter in meet.add.wife)
			{
				meetingWindow.SetDataWithWife(iter.Key, iter.Value.intimacy, iter.Value.meet);

				var cfg = ConfigManager.Inst.FindWife(iter.Key);
				// The wife's config gives the building to scroll to before the meeting window
				// appears.
				StartCoroutine(FanFangZi(cfg.build));

				break;
			}
		}
		else if (meet.add.record.Count > 0)
		{
			foreach (var iter in meet.add.record)
			{
				var resType = (ResourceType)Enum.Parse(typeof(ResourceType), iter.Key);
				var number = (int)iter.Value;
				// The meeting window returns the building that belongs to this resource, and the
				// scroll targets it.
				var buildingId = meetingWindow.SetDataWithResource(resType, number);

				StartCoroutine(FanFangZi(buildingId));

				break;
			}
		}
		else if (meet.unlock_wife.Count > 0)
		{
			foreach (var iter in meet.unlock_wife)
			{
				meetingWindow.SetDataWithWife(iter.Key, 0, 0);

				var cfg = ConfigManager.Inst.FindWife(iter.Key);
				StartCoroutine(FanFangZi(cfg.build));

				break;
			}
		}
		else
		{
			// With nothing gained, a zero soldier result is still shown so every visit ends with a
			// window.
			var buildingId = meetingWindow.SetDataWithResource(ResourceType.soldier, 0);
			StartCoroutine(FanFangZi(buildingId));
		}
	}

	/// <summary>
	/// Shows each wife with meet above zero for 2 s, hiding the window between wives. For example,
	/// 3 such wives take 6 s. Intimacy and meeting counts are passed as zero.
	/// </summary>
	IEnumerator ShowWifeMeetingWindow1By1(VisitHandler.RetBody_meet data)
	{
		foreach (var iter in data.add.wife)
		{
			if (iter.Value.meet > 0)
			{
				meetingWindow.SetDataWithWife(iter.Key, 0, 0);
				meetingWindow.gameObject.SetActive(true);
				yield return new WaitForSeconds(2);
				meetingWindow.gameObject.SetActive(false);
			}
		}
	}

	public void OnClick_AddLuck()
	{
		relieveWindow.SetActive(true);
	}

	// manual relief

	public void OnClick_ManualRelieve_Copper()
	{
		// Copper relief is refused at luck 90 or more. When the player has too little copper, a
		// dialog offers the shop instead.
		if (Luck >= 90)
		{
			MessageVC.Show("运势大于90，无法赈灾");
		}
		else if (Player.Copper < this.RelieveCopperNumber)
		{
			ConfirmWindowVC.Show(string.Format("{0}不足，是否到商城购买？", TextRes.Get("ResName_Copper")), (yes)=> 
			{
				if (yes)
				{
					// go to the shop
					var state = GameStateManager.Inst.FindState(GameStateEnum.Shop);
					// When the shop state needs data first, the request is sent and the screen
					// switch waits for it to finish.
					if (state.needRequest)
					{
						state.onRequestDone = (ok) =>
						{
							GameStateManager.Inst.ToState(GameStateEnum.Shop);
						};
						state.SendRequest();
					}
					else
					{
						GameStateManager.Inst.ToState(GameStateEnum.Shop);
					}
				}
			}, ConfirmWindowVC.Style.Yes);
		}
		else
		{
			DoRelieve(ResourceType.copper);
		}
	}


	public void OnClick_ManualRelieve_Food()
	{
		// Same luck limit as copper, but a shortage only shows a message.
		if (Luck >= 90)
		{
			MessageVC.Show("运势大于90，无法赈灾");
		}
		else if (Player.Food < this.RelieveFoodNumber)
		{
			MessageVC.Show("粮食不足");
		}
		else
		{
			DoRelieve(ResourceType.food);
		}
	}

	public void OnClick_ManualRelieve_Gold()
	{
		// Gold relief works up to luck 99. Free times skip the purchase dialog, and otherwise the
		// dialog asks for RelieveGoldNumber gold.
		if (Luck >= 100)
		{
			MessageVC.Show("运势已满");
		}
		else
		{
			if (FreeTimes > 0)
			{
				DoRelieve(ResourceType.gold);
			}
			else
			{
				UseItemSingleVC.Show(ResourceType.gold, this.RelieveGoldNumber, "逆天转运", (yes, useNumber) =>
				{
					if (!yes) return;

					DoRelieve(ResourceType.gold);
				});
			}
		}
	}

	/// <summary>
	/// Maps the resource to a request module and a luck amount. Any type other than copper or food
	/// takes the gold path. number is fixed before sending, so the riser shows the configured
	/// amount at click time.
	/// </summary>
	void DoRelieve(ResourceType resType)
	{
		int number = 0;
		VisitHandler.Module module = VisitHandler.Module.copper;
		if (resType == ResourceType.copper)
		{
			module = VisitHandler.Module.copper;
			number = this.CopperRelieveLuck;
		}
		else if (resType == ResourceType.food)
		{
			module = VisitHandler.Module.food;
			number = this.FoodRelieveLuck;
		}
		else
		{
			module = VisitHandler.Module.luck;
			number = this.GoldRelieveLuck;
		}

		VisitHandler visit = new VisitHandler(module, (success, retObj) =>
		{
			if (success)
			{
				MessageVC.Show("赈灾成功");
				// Clearing first makes the riser show only this relief's gain.
				luckRewardRiser.ClearItems();
				luckRewardRiser.AddThing(string.Empty, number);
				luckRewardRiser.Rise();
			}
		});
		visit.func_Send_hx();
	}

	/// <summary>
	/// Finds the building's Image among buildingParent's active children by matching sprite name to
	/// the configured background name. It returns the first match, or null.
	/// </summary>
	GameObject FindBuilding(string buildingId)
	{
		// get building
		var building = ConfigManager.Inst.config_buildingTable.FindBuilding(buildingId);

		// find it in the bg stage
		var images = this.buildingParent.GetComponentsInChildren<Image>();
		for (int i = 0; i < images.Length; i++)
		{
			if (images[i].sprite.name == building.bg)
			{
				return images[i].gameObject;
			}
		}
		return null;
	}

	// the conatiner for buildings
	public ScrollRect scroll;
	/// <summary>
	/// Searched by FindBuilding, and scrolled through scroll.content in FanFangZi.
	/// </summary>
	public Transform buildingParent;

	// the bg for feng fang zi
	public FanFangZiVC fanFangZi;

	// mask while the animation is playing
	public GameObject buttonMask;

	/// <summary>
	/// For a building that is not found, the routine ends at once and no window opens. Otherwise it
	/// masks input, stops the scroll, slides for 0.5 s, plays the tween, waits 1.3 s, shows the
	/// window and then restores input.
	/// </summary>
	IEnumerator FanFangZi(string buildingId)
	{
		var card = FindBuilding(buildingId);
		if (card == null) yield break;

		// show mask
		buttonMask.SetActive(true);

		// disable scroll
		scroll.enabled = false;

		// translate scroll
		float duration = 0.5f;
		float t = 0;
		float startX = scroll.content.localPosition.x;
		// The content is moved to the negative of the card's local x so the card lines up with the
		// content origin.
		float targetX = -card.transform.localPosition.x;

		float x = startX;
		
		// The fraction is clamped to 1 so the last frame lands exactly on the target. With frames
		// of 0.2 s, the fractions are 0.4, 0.8 and 1.0, and then the loop ends.
		while (t <= duration)
		{
			t += Time.deltaTime;
			x = Mathf.Lerp(startX, targetX, Mathf.Min(1.0f, t / duration));
			var pos = scroll.content.localPosition;
			pos.x = x;
			scroll.content.localPosition = pos;

			yield return new WaitForEndOfFrame();
		}

		// play the building's tween
		var dot = card.GetComponent<DOTweenAnimation>();
		if (dot != null)
		{
			dot.DORestart();
		}
		yield return new WaitForSeconds(1.3f);

		// show meeting window
		meetingWindow.gameObject.SetActive(true);

		// restore scroll
		scroll.enabled = true;

		// hide mask
		buttonMask.SetActive(false);
	}

	// for building info window
	public BuildingInfoVC buildingInfo;

	/// <summary>
	/// Read by OnClick_Visit and switched off in every OnEnable.
	/// </summary>
	public UnityEngine.UI.Toggle onekeyToggle;

	public void ShowBuildingInfo(string buildingId)
	{
		// Cards are filled before the window is activated, so it opens with the new building's
		// data.
		this.buildingInfo.SetData(buildingId);
		this.buildingInfo.gameObject.SetActive(true);
	}

	/// <summary>
	/// Animates the luck gained after a successful relief.
	/// </summary>
	public RewardRiser luckRewardRiser;
}
