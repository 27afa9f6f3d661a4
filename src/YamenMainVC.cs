/*
 * Drives the main yamen panel. On enable it runs a one-time init from constant config and then
 * OnChange, which also runs on every record change. OnChange reads either the cross-server gvgMap
 * or the local yamenMap, depending on the shared component's kf flag. From that map it derives
 * mode, sortie count, restore counters and which status flags to show. Clicking the hero either
 * confirms and sends an _out request or goes straight to the battle panel. A restore checks the
 * limits, confirms the item use, sends a request and re-runs OnChange. Update refreshes both
 * countdowns every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using M4u;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class YamenMainVC : M4uContextMonoBehaviour
{
	public YamenConfirmChuShiVC confirmChuShi;

	public HeroVM ChuShiHero { get; set; }
	public ItemVM RestoreItem { get; set; }

	/// <summary>
	/// Read in TryInit from DF_YAMEN_REFRESH. It is added to the last battle end time, so it shares
	/// units with SimServerTime.
	/// </summary>
	[HideInInspector]
	public long chushiCooldown = 0;
	/// <summary>
	/// Number of sorties that cost nothing. Only sorties beyond this count are counted as restores.
	/// </summary>
	[HideInInspector]
	public int chushiFreeTimes = 0;
	[HideInInspector]
	public string restoreItemid;
	public GameObject rewardGameObject;
	public Button reward;
	public GameObject detail;
	public YamenRuleVC rule;
	//---------------------------
	public M4uProperty<string> kf = new M4uProperty<string>();
	public string Kf
	{
		get { return kf.Value; }
		set { kf.Value = value; }
	}
	[HideInInspector]
	public YamenDetail YamenRecor;

	public M4uProperty<YamenMode> mode = new M4uProperty<YamenMode>();
	public YamenMode Mode
	{
		get { return mode.Value; }
		set { mode.Value = value; }
	}
	public M4uProperty<string> countDown = new M4uProperty<string>();
	public string CountDown
	{
		get { return countDown.Value; }
		set { countDown.Value = value; }
	}
	public M4uProperty<bool> showHero = new M4uProperty<bool>();
	public bool ShowHero
	{
		get { return showHero.Value; }
		set { showHero.Value = value; }
	}
	public M4uProperty<bool> showCoolDown = new M4uProperty<bool>();
	public bool ShowCoolDown
	{
		get { return showCoolDown.Value; }
		set { showCoolDown.Value = value; }
	}
	public M4uProperty<bool> showNoTimes = new M4uProperty<bool>();
	public bool ShowNoTimes
	{
		get { return showNoTimes.Value; }
		set { showNoTimes.Value = value; }
	}
	public M4uProperty<bool> showAskStart = new M4uProperty<bool>();
	public bool ShowAskStart
	{
		get { return showAskStart.Value; }
		set { showAskStart.Value = value; }
	}
	public M4uProperty<bool> showWIP = new M4uProperty<bool>();
	public bool ShowWIP
	{
		get { return showWIP.Value; }
		set { showWIP.Value = value; }
	}
	public M4uProperty<int> chushiTimes = new M4uProperty<int>();
	public int ChushiTimes
	{
		get { return chushiTimes.Value; }
		set { chushiTimes.Value = value; }
	}

	public M4uProperty<bool> kfLing = new M4uProperty<bool>();
	public bool KfLing
	{
		get { return kfLing.Value; }
		set { kfLing.Value = value; }
	}
	public M4uProperty<bool> join = new M4uProperty<bool>();
	public bool Join
	{
		get { return join.Value; }
		set { join.Value = value; }
	}
	public M4uProperty<string> area = new M4uProperty<string>();
	public string Area
	{
		get { return area.Value; }
		set { area.Value = value; }
	}
	public M4uProperty<string> area1 = new M4uProperty<string>();
	public string Area1
	{
		get { return area1.Value; }
		set { area1.Value = value; }
	}
	public M4uProperty<int> score = new M4uProperty<int>();
	public int Score
	{
		get { return score.Value; }
		set { score.Value = value; }
	}
	public M4uProperty<int> score1 = new M4uProperty<int>();
	public int Score1
	{
		get { return score1.Value; }
		set { score1.Value = value; }
	}

	private M4uProperty<int> newDefenseMsgNumber = new M4uProperty<int>();
	public int NewDefenseMsgNumber
	{
		get { return newDefenseMsgNumber.Value; }
		set { newDefenseMsgNumber.Value = value; }
    }

	private M4uProperty<int> yamenRestoreMaxTimes = new M4uProperty<int>();
	public int YamenRestoreMaxTimes
	{
		get { return yamenRestoreMaxTimes.Value; }
		set { yamenRestoreMaxTimes.Value = value; }
	}

	private M4uProperty<int> yamenRestoreTimes = new M4uProperty<int>();
	public int YamenRestoreTimes
	{
		get { return yamenRestoreTimes.Value; }
		set { yamenRestoreTimes.Value = value; }
	}
	public bool isKFLing = false;
	public Button kfRuleButton;
	/// <summary>
	/// Guards TryInit so that the record-change subscription and config reads happen once. Without
	/// it, each enable would add another OnChange handler.
	/// </summary>
	private bool inited = false;
	/// <summary>
	/// Copied from the active map's end in OnChange and used as the cooldown base by OnChange and
	/// Update; it is 0 until OnChange first runs.
	/// </summary>
	private long lastBattleTime = 0;

	private M4uProperty<bool> showNoHero = new M4uProperty<bool>();
	public bool ShowNoHero
	{
		get { return showNoHero.Value; }
		set { showNoHero.Value = value; }
	}

	private void Awake()
	{
		kfRuleButton.onClick.AddListener(OnClick_KFRule);
		// Needs a child named Detail carrying a YamenDetail component; it starts hidden until
		// OnClick_Reward shows it.
		detail = transform.Find("Detail").gameObject;
		YamenRecor = detail.GetComponent<YamenDetail>();
		detail.SetActive(false);
		// Searched by name in the whole scene. If no RewardButton exists, the reward click is
		// never wired.
		rewardGameObject = GameObject.Find("RewardButton");
		if(rewardGameObject != null)
		{
			rewardGameObject.GetComponent<Button>().onClick.AddListener(OnClick_Reward);
		}
	}

	void OnClick_KFRule()
	{
		GVG _gvg = RecordManager.Inst.playerRecord.gvgMap.gvg;
		if(_gvg != null)
		{
			rule.SetData(_gvg);
		}
		rule.gameObject.SetActive(true);
	}

	void OnDisable()
    {
    }

	/// <summary>
	/// Creates ChuShiHero and RestoreItem and reads the three constants before OnChange can run.
	/// OnChange calls ChuShiHero.SetData and compares against chushiFreeTimes.
	/// </summary>
	void TryInit()
	{
		if (!inited)
		{
			inited = true;

			ChuShiHero = new HeroVM(string.Empty);

			// Subscribed only here and removed only in OnDestroy, so OnChange also fires while the
			// panel is disabled.
			RecordManager.Inst.onRecordChange += OnChange;
			chushiCooldown = ConstantConfigManager.Inst.GetValue<long>("DF_YAMEN_REFRESH");
			chushiFreeTimes = ConstantConfigManager.Inst.GetValue<int>("DF_YAMEN_FREE");
			restoreItemid = ConstantConfigManager.Inst.GetValue<string>("DF_YAMEN_QZ_PROPS");

			RestoreItem = new ItemVM();
			RestoreItem.SetData(restoreItemid);
		}
	}

	private void OnDestroy()
	{
		RecordManager.Inst.onRecordChange -= OnChange;
	}

	void OnEnable()
	{
        if (GameStateManager.Inst.curGameStateType == GameStateEnum.GSInvalid)
        {
            return;
        }
		// Must come before OnChange, which relies on the objects and constants TryInit sets up.
		TryInit();

		OnChange();

		confirmChuShi.gameObject.SetActive(false);
	}

	private void Refresh()
	{
		YamenHandler h = new YamenHandler(YamenHandler.Module.enter, string.Empty, string.Empty, string.Empty, string.Empty, (bool success, System.Object retObj) =>
		{
			if (success)
			{
				class_Record_YamenMap_hx newMap = (class_Record_YamenMap_hx)retObj;
			}
		});

		h.func_Send_hx();
	}

	void OnClick_Reward()
	{
		detail.SetActive(true);
		detail.transform.localPosition = Vector3.zero;
		YamenRecor.SetData(ConfigManager.Inst.config_YamenReward);
	}

	/// <summary>
	/// Returns early with no record. Otherwise it clears all six status flags first, so only the
	/// flags set by the matching branch remain visible.
	/// </summary>
	public void OnChange()
	{
		if (RecordManager.rec == null)
		{
			return;
		}
		ShowHero = false;
		ShowCoolDown = false;
		ShowNoTimes = false;
		ShowAskStart = false;
		ShowWIP = false;
		ShowNoHero = false;
		if (CommonObjects.Inst.yamen.Component.kf == YamenKF.KF)
		{
			KfLing = true;
			class_Record_gvgYamenMap_hx gvgMap = RecordManager.rec.gvgMap;
			// The gvg id must hold at least two parts separated by ':'. For example, an id of
			// "3:7" gives Area "3" and Area1 "7".
			string[] strs = RecordManager.rec.gvgMap.gvg.id.Split(new char[] { ':' });
			Area = strs[0];
			Area1 = strs[1];
			// The score array must hold at least two entries, one per side, matching Area and
			// Area1.
			Score = RecordManager.rec.gvgMap.gvg.score[0];
			Score1 = RecordManager.rec.gvgMap.gvg.score[1];
			Join = RecordManager.Inst.playerRecord.gvgMap.gvg.join;
			Mode = gvgMap.yamenMode;
			ChushiTimes = gvgMap.outMap.Count;
			lastBattleTime = gvgMap.end;
			if (gvgMap.battle != null)
			{
				ChuShiHero.SetData(gvgMap.battle.heroid);
			}

			// For example, with 3 free sorties and 5 entries in outMap, restores used is 2; with 2
			// entries it is 0.
			if (ChushiTimes > chushiFreeTimes)
			{
				YamenRestoreTimes = ChushiTimes - chushiFreeTimes;
			}
			else
			{
				YamenRestoreTimes = 0;
			}
			int heroNum = CountHeroNumber();
			// Integer division gives one restore per 5 heroes of level 60 or more. For example, 12
			// such heroes allow 2 restores and 4 allow none.
			YamenRestoreMaxTimes = heroNum / 5;

			if (Mode == YamenMode.Idle)
			{
				// In cross-server mode, asking to start also requires having joined. Otherwise the
				// check falls through to the no-times and cooldown cases. Unlike the local branch,
				// ShowHero is not set here.
				if (gvgMap.initHero_HeroId != string.Empty && gvgMap.gvg.join)
				{
					// 需要询问是否开始
					ShowAskStart = true;
					ChuShiHero.SetData(gvgMap.initHero_HeroId);
				}
				else if (ChushiTimes >= chushiFreeTimes)
				{
					// 次数不足
					ShowNoTimes = true;
				}
				else
				{
					long currTime = NetConfigManager.Inst.SimServerTime;
					// A gap of 0 still counts as cooling. For example, with end 1000, cooldown 600
					// and now 1500, the gap is 100 and cooldown is shown. With now 1700 the gap is
					// -100, and ShowNoHero is shown instead.
					long gap = lastBattleTime + chushiCooldown - currTime;
					if (gap >= 0)
					{
						// 冷却中
						ShowCoolDown = true;
						ShowNoHero = false;
					}
					else
					{
						ShowCoolDown = false;
						// 无可用将领
						ShowNoHero = true;
					}
				}
			}
			else if (Mode == YamenMode.ChuShi || Mode == YamenMode.FuChou
			|| Mode == YamenMode.ZhuiSha || Mode == YamenMode.TiaoZhan)
			{
				// Any active battle mode shows the hero and the in-progress flag. A mode that is
				// neither Idle nor one of these four leaves every flag false.
				ShowHero = true;
				ShowWIP = true;
			}
		}
		else
		{
			KfLing = false;

			class_Record_YamenMap_hx yamenMap = RecordManager.rec.yamenMap;
			Mode = yamenMap.yamenMode;
			ChushiTimes = yamenMap.outMap.Count;
			lastBattleTime = yamenMap.end;
			if (yamenMap.battle != null)
			{
				ChuShiHero.SetData(yamenMap.battle.heroid);
			}

			if (ChushiTimes > chushiFreeTimes)
			{
				YamenRestoreTimes = ChushiTimes - chushiFreeTimes;
			}
			else
			{
				YamenRestoreTimes = 0;
			}
			int heroNum = CountHeroNumber();
			YamenRestoreMaxTimes = heroNum / 5;

			if (Mode == YamenMode.Idle)
			{
				// Unlike the cross-server branch, there is no join requirement here, and ShowHero
				// is set along with ShowAskStart.
				if (yamenMap.initHero_HeroId != string.Empty)
				{
					ShowHero = true;
					// 需要询问是否开始
					ShowAskStart = true;
					ChuShiHero.SetData(yamenMap.initHero_HeroId);
				}
				else if (ChushiTimes >= chushiFreeTimes)
				{
					// 次数不足
					ShowNoTimes = true;
				}
				else
				{
					long currTime = NetConfigManager.Inst.SimServerTime;
					long gap = lastBattleTime + chushiCooldown - currTime;
					if (gap >= 0)
					{
						// 冷却中
						ShowCoolDown = true;
						ShowNoHero = false;
					}
					else
					{
						ShowCoolDown = false;
						// 无可用将领
						ShowNoHero = true;
					}
				}
			}
			else if (Mode == YamenMode.ChuShi || Mode == YamenMode.FuChou
			|| Mode == YamenMode.ZhuiSha || Mode == YamenMode.TiaoZhan)
			{
				ShowHero = true;
				ShowWIP = true;
			}
		}
		// Runs after either branch, so the unread-message count refreshes on every OnChange.
		NewDefenseMsgNumber = CheckNewDefenseMsgNumber();
    }

	/// <summary>
	/// Counts heroes in the record at level 60 or above; it feeds the restore limit.
	/// </summary>
	private int CountHeroNumber()
	{
		int num = 0;
		foreach (var kvp in RecordManager.rec.heroMap)
		{
			if (kvp.Value.level >= 60)
			{
				num++;
			}
		}

		return num;
	}

	/// <summary>
	/// When the active map is Idle, it opens the confirmation with the pending hero and enemy name.
	/// Yes sends an _out request, and no just closes the dialog. Any other mode skips confirmation
	/// and switches straight to the battle panel.
	/// </summary>
	public void OnClick_Hero()
	{
		if (CommonObjects.Inst.yamen.Component.kf == YamenKF.KF)
		{
			class_Record_gvgYamenMap_hx gvgMap = RecordManager.rec.gvgMap;
			if (gvgMap.yamenMode == YamenMode.Idle)
			{
				confirmChuShi.Show(gvgMap.initHero_HeroId, gvgMap.initHero_enemyName, (bool yes) =>
				{
					if (yes)
					{
						KFChuShi();
					}
					else
					{
						confirmChuShi.gameObject.SetActive(false);
					}
				});
			}
			else
			{
				gameObject.SetActive(false);
				CommonObjects.Inst.yamen.Component.battle.gameObject.SetActive(true);
			}
		}
		else
		{
			class_Record_YamenMap_hx yamenMap = RecordManager.rec.yamenMap;
			if (yamenMap.yamenMode == YamenMode.Idle)
			{
				confirmChuShi.Show(yamenMap.initHero_HeroId, yamenMap.initHero_enemyName, (bool yes) =>
				{
					if (yes)
					{
						StartChuShi();
					}
					else
					{
						confirmChuShi.gameObject.SetActive(false);
					}
				});
			}
			else
			{
				gameObject.SetActive(false);
				CommonObjects.Inst.yamen.Component.battle.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// On success it closes the confirmation, hides this panel and shows battle. On failure the
	/// dialog stays open.
	/// </summary>
	void KFChuShi()
	{
		YamenHandler h = new YamenHandler(YamenHandler.Module._out, string.Empty, string.Empty, string.Empty, string.Empty, (bool success, System.Object retBody) =>
		{
			if (success)
			{
				confirmChuShi.gameObject.SetActive(false);
				gameObject.SetActive(false);
				CommonObjects.Inst.yamen.Component.battle.gameObject.SetActive(true);
			}
		});

		h.func_Send_hx();
	}

	/// <summary>
	/// Sends the same _out request and success handling as KFChuShi; this one is the local-map
	/// path.
	/// </summary>
	void StartChuShi()
	{
		YamenHandler h = new YamenHandler(YamenHandler.Module._out, string.Empty, string.Empty, string.Empty, string.Empty, (bool success, System.Object retBody) =>
		{
			if (success)
			{
				confirmChuShi.gameObject.SetActive(false);
				gameObject.SetActive(false);
				CommonObjects.Inst.yamen.Component.battle.gameObject.SetActive(true);
			}
		});

		h.func_Send_hx();
	}

	void Update()
	{
		long time = NetConfigManager.Inst.SimServerTime;
		// Recomputed every frame even outside the cooldown state, so CountDown always reflects
		// lastBattleTime plus the cooldown minus now.
		long gap = lastBattleTime + chushiCooldown - time;
		CountDown = CommonFunctions.MakeCountDownString(gap);

		// The cross-server countdown updates only when a gvg exists and its end time is nonzero.
		if (RecordManager.Inst.playerRecord.gvgMap.gvg != null && RecordManager.Inst.playerRecord.gvgMap.gvg.end != 0)
		{
			UpdateCountDown();
		}
	}

	/// <summary>
	/// Kf shows the time left until the gvg end, based on the simulated server time.
	/// </summary>
	private void UpdateCountDown()
	{
		long gap = RecordManager.Inst.playerRecord.gvgMap.gvg.end - NetConfigManager.Inst.SimServerTime;

		Kf = CommonFunctions.MakeCountDownString(gap);
	}

	public void OnClick_Msg()
	{
		CommonObjects.Inst.yamen.Component.message.gameObject.SetActive(true);
	}

	public void OnClick_Rank()
	{
		CommonObjects.Inst.yamen.Component.rank.gameObject.SetActive(true);
	}

	public void OnClick_Restore()
	{
		// The daily limit is checked before inventory. For example, with 2 restores used and a
		// maximum of 2, the player gets the limit message even while holding the item.
		if (YamenRestoreTimes >= YamenRestoreMaxTimes)
		{
			MessageVC.Show(string.Format("今日无法使用更多的{0}", RestoreItem.Name));
		}
		else if (RestoreItem.InventoryNumber <= 0)
		{
			// An inventory of zero or less blocks the restore before any dialog opens.
			MessageVC.Show("道具不足");
		}
		else
		{
			DoRestore();
		}
	}

	void DoRestore()
	{
		// Only a yes answer sends the request; the picked useNumber is not forwarded.
		UseItemSingleVC.Show(restoreItemid, "恢复出战次数", (bool yes, int useNumber) =>
		{
			if (yes)
			{
				SendRestoreRequest();
			}
		});
	}

	void SendRestoreRequest()
	{
		YamenHandler h = new YamenHandler(YamenHandler.Module.restore, string.Empty, string.Empty, string.Empty, string.Empty, (bool success, System.Object retBody) =>
		{
			if (success)
			{
				// Re-reads the record so the restore counters and status flags reflect the
				// server's reply.
				OnChange();
			}
		});

		h.func_Send_hx();
	}

	/// <summary>
	/// Counts stored defense messages whose time is strictly later than the locally saved last-read
	/// time. A message with an equal time is not counted, and a null or empty dictionary gives 0.
	/// </summary>
	private int CheckNewDefenseMsgNumber()
	{
		int num = 0;

		Dictionary<string, YamenHandler.class_RetBody_DefenseMsg_hx> dic = RecordManager.Inst.yamenDefenseMsgs;
		long lastTime = LocalSaveManager.Inst.lastDefenseMsgTime;
		if (dic != null && dic.Count > 0)
		{
			foreach (var kvp in dic)
			{
				if (kvp.Value.time > lastTime)
				{
					num++;
				}
			}
		}

		return num;
	}

}
