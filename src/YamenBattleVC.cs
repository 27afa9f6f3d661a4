/*
 * Drives the battle screen for both yamen and gvg; each method picks its record map by comparing
 * the yamen component's kf with YamenKF.KF. Refresh copies score, the enemy roster and HP from the
 * record into bound properties and child views. Clicking an enemy backs up the current battle,
 * sends a battle request and stores the HP values the result handler needs. The result handler
 * fills the result panel and plays a win or loss coroutine. Its callback then ends the run, opens
 * the upgrade and streak panels, or refreshes the enemies after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenBattleVC : M4u.M4uContextMonoBehaviour
{
	public M4u.M4uContextRoot myHeroCR; // 跑马灯上面的头像
	public EnemyYamenHeroVC[] enemyHero;
	public YamenBattleResultVC battleResult;
	public YamenUpgradeVC upgrade;
	public YamenStreakRewardVC streakReward;
	public GameObject battleMask;	// 遮罩

	public TextSlider myHPSlider;

	/// <summary>
	/// Set once the player agrees to fight the first enemy without buying a boost, so the prompt is
	/// not repeated; OnEnable resets it.
	/// </summary>
	private bool ignoreFirstUpgrade;
	private bool inited;
	private AudioClip prevBGMAC;


    // 静态背景音乐
    public AudioClip bgmAC;

	// yamen
	private class_Record_YamenMap_hx.class_Battle_hx battleBak = null;
	// gvg
	private class_Record_gvgYamenMap_hx.class_Battle_hx gvgbattleBak = null;

	// 这些两个一样
	public long playerHP;
	/// <summary>
	/// Filled in DoAttack: playerHP is the player's remaining HP and enemyHP the target's Hp. They
	/// are the base for the result panel's damage numbers and the start of the HP slider animation.
	/// </summary>
	public long enemyHP;

	/// <summary>
	/// Handle of the pending DelayRefreshEnemy coroutine, kept so a new attack can stop it before
	/// it redraws the enemy slots.
	/// </summary>
	private Coroutine delayRefreshEnemy;

    public GameObject failVFX;

    #region 字段
    // green是精元
    public M4u.M4uProperty<int> green = new M4u.M4uProperty<int>();
	public int Green { get { return green.Value; } set { green.Value = value; } }
	// 积分通用
	public M4u.M4uProperty<long> score = new M4u.M4uProperty<long>();
	public long Score { get { return score.Value; } set { score.Value = value; } }
	// 敌人名称
	public M4u.M4uProperty<string> enemyName = new M4u.M4uProperty<string>();
	public string EnemyName { get { return enemyName.Value; } set { enemyName.Value = value; } }
	// 敌人积分
	public M4u.M4uProperty<long> enemyScore = new M4u.M4uProperty<long>();
	public long EnemyScore { get { return enemyScore.Value; } set { enemyScore.Value = value; } }
	// 敌人存活武将数量
	public M4u.M4uProperty<int> enemyHeroSn = new M4u.M4uProperty<int>();
	public int EnemyHeroSn { get { return enemyHeroSn.Value; } set { enemyHeroSn.Value = value; } }

    public M4u.M4uProperty<int> enemyAliveHeroSn = new M4u.M4uProperty<int>();
	public int EnemyAliveHeroSn { get { return enemyAliveHeroSn.Value; } set { enemyAliveHeroSn.Value = value; } }

	// 攻击力加成百分比
	private M4u.M4uProperty<int> dmgBonus = new M4u.M4uProperty<int>();
	public int DmgBonus { get { return dmgBonus.Value; } set { dmgBonus.Value = value; } }
	// 暴击力百分比
	private M4u.M4uProperty<int> critBonus = new M4u.M4uProperty<int>();
	public int CritBonus { get { return critBonus.Value; } set { critBonus.Value = value; } }

	#endregion

	#region 变量
	public float battleVFXDelay = 2f;
	public float showEnemyDelay = 0.5f;
	public float failVFXDelay = 1f;
	#endregion
	
	#region 属性
	private YamenHeroVM MyYamenHero { get; set; }
	private HeroVM MyHero { get; set; }
	private PlayerVM Player { get; set; }
	#endregion

	/// <summary>
	/// Builds the view models once and makes the streak reward and upgrade panels call
	/// CheckRefreshEnemy when they report back. Refresh calls this first, so it runs before any
	/// data is read.
	/// </summary>
	private void TryInit()
	{
		if (!inited)
		{
			inited = true;
			Player = new PlayerVM();
			this.MyYamenHero = new YamenHeroVM();
			myHeroCR.Context = this.MyYamenHero;
			this.MyHero = new HeroVM();
			streakReward.del = () => {
				CheckRefreshEnemy();
			};
			upgrade.del = () => {
				CheckRefreshEnemy();
			};
		}
	}

	/// <summary>
	/// Refresh runs first so IsFirstEnemy and IsUpgradeAvailable see current data. The upgrade
	/// panel opens by itself only when this is not the first enemy and a boost can still be bought.
	/// Resetting ignoreFirstUpgrade makes the first-enemy prompt appear again.
	/// </summary>
	private void OnEnable()
	{
	    
		this.Refresh();
		this.battleResult.gameObject.SetActive(false);
		this.streakReward.gameObject.SetActive(false);
        this.upgrade.skipUpgrade.isOn = false;

		battleMask.SetActive(false);
		this.PlayBGM();

		ignoreFirstUpgrade = false;
		if (IsFirstEnemy())
		{
			upgrade.gameObject.SetActive(false);
		}
		else
		{
			upgrade.gameObject.SetActive(IsUpgradeAvailable());
		}
		failVFX.SetActive(false);
	}

	private void OnDisable()
	{
		PlayPrevBGM();
	}


    /// <summary>
    /// Saves the clip that was playing before this screen so OnDisable can restore it through
    /// PlayPrevBGM.
    /// </summary>
    private void PlayBGM()
	{
        prevBGMAC = UISoundHelper.Inst.bgmAudioSource.clip;
		UISoundHelper.Inst.TryPlayBGM(bgmAC);
	}

	private void PlayPrevBGM()
	{
		UISoundHelper.Inst.TryPlayBGM(prevBGMAC);
	}

	public void RefreshScore()
	{
		if (CommonObjects.Inst.yamen.Component.kf != YamenKF.KF)
		{
			var map = RecordManager.rec.yamenMap;
			Green = map.green;
			Score = map.score;
		}
		else
		{
			var map = RecordManager.rec.gvgMap;
			Green = map.green;
			Score = map.score;
		}
	}

	/// <summary>
	/// The yamen and gvg branches differ only in which map they read, and nothing changes when that
	/// map has no battle. Enemies fill slots in outRand order, each looked up by id in heroMap. The
	/// rest of the first three slots are hidden: with two ids in outRand, slots 0 and 1 show and
	/// slot 2 hides.
	/// </summary>
	public void RefreshEnemyHero()
	{
		if (CommonObjects.Inst.yamen.Component.kf != YamenKF.KF)
		{
			var map = RecordManager.rec.yamenMap;
			if (map.battle != null)
			{
				EnemyScore = map.battle.score;
				EnemyAliveHeroSn = map.battle.heroMap.Count;
				EnemyHeroSn = map.battle.heroSn;
				EnemyName = map.battle.name;
				DmgBonus = map.battle.attack;
				CritBonus = map.battle.skill;

				MyHero.SetData(map.battle.heroid);
				MyYamenHero.SetData(map.battle.heroid, map.battle.selfInfo);

				int i = 0;
				foreach (string item in map.battle.outRand)
				{
					enemyHero[i].SetData(item, map.battle.heroMap[item]);
					enemyHero[i].gameObject.SetActive(true);
					i++;
				}
				if (i < 3)
				{
					for (; i < 3; i++)
					{
						enemyHero[i].gameObject.SetActive(false);
					}
				}
			}
		}
		else
		{
			var map = RecordManager.rec.gvgMap;
			if (map.battle != null)
			{
				EnemyScore = map.battle.score;
				EnemyAliveHeroSn = map.battle.heroMap.Count;
				EnemyHeroSn = map.battle.heroSn;
				EnemyName = map.battle.name;
				DmgBonus = map.battle.attack;
				CritBonus = map.battle.skill;

				MyHero.SetData(map.battle.heroid);
				MyYamenHero.SetData(map.battle.heroid, map.battle.selfInfo);

				int i = 0;
				foreach (string item in map.battle.outRand)
				{
					enemyHero[i].SetData(item, map.battle.heroMap[item]);
					enemyHero[i].gameObject.SetActive(true);
					i++;
				}
				if (i < 3)
				{
					for (; i < 3; i++)
					{
						enemyHero[i].gameObject.SetActive(false);
					}
				}
			}
		}


	}

	/// <summary>
	/// With no record loaded only the view models are set up; otherwise score, enemies and HP
	/// refresh in that order.
	/// </summary>
	public void Refresh()
	{
		TryInit();

		if (RecordManager.rec == null)
			return;

		RefreshScore();
		RefreshEnemyHero();
		RefreshHP();
	}

	public void RefreshHP()
	{
		if (RecordManager.rec != null)
		{
			if (CommonObjects.Inst.yamen.Component.kf != YamenKF.KF)
			{
				// The slider's maximum is the player's full hp and its value the remaining less;
				// for example, hp 1000 and less 650 shows 650 of 1000.
				this.myHPSlider.maxValue = RecordManager.rec.yamenMap.battle.selfInfo.hp;
				this.myHPSlider.Value = RecordManager.rec.yamenMap.battle.selfInfo.less;
			}
			else
			{
				this.myHPSlider.maxValue = RecordManager.rec.gvgMap.battle.selfInfo.hp;
				this.myHPSlider.Value = RecordManager.rec.gvgMap.battle.selfInfo.less;
			}
		}
	}

	/// <summary>
	/// True when heroSn equals the number of heroMap entries, for example 3 and 3; false when no
	/// record is loaded.
	/// </summary>
	private bool IsFirstEnemy()
	{
		if (RecordManager.rec == null)
			return false;
		if (CommonObjects.Inst.yamen.Component.kf != YamenKF.KF)
		{
			return RecordManager.rec.yamenMap.battle.heroSn == RecordManager.rec.yamenMap.battle.heroMap.Count;
		}
		else
		{
			return RecordManager.rec.gvgMap.battle.heroSn == RecordManager.rec.gvgMap.battle.heroMap.Count;
		}
	}

	/// <summary>
	/// For the first enemy, while a boost is still buyable and the prompt has not been accepted,
	/// the attack waits for confirmation. Answering no leaves the screen unchanged; in every other
	/// case the attack starts at once.
	/// </summary>
	public void OnClick_EanemyHero(int id)
	{
		if (IsFirstEnemy() && !ignoreFirstUpgrade && IsUpgradeAvailable())
		{
			ConfirmWindowVC.Show("未购买临时属性加成，是否继续战斗？", (yes) => {
				if (yes)
				{
					ignoreFirstUpgrade = true;
					DoAttack(id);
				}
			}, ConfirmWindowVC.Style.YesAndNo);
		}
		else
		{
			DoAttack(id);
		}
	}

	// gvg和yamen传递对象不一样，需要分别修改
	private void DoAttack(int id)
	{
		// Stopping the delayed refresh keeps an earlier win's roster refresh from redrawing the
		// enemy slots during this battle.
		if (delayRefreshEnemy != null)
			StopCoroutine(delayRefreshEnemy);

		// 记录并备份数据
		if (CommonObjects.Inst.yamen.Component.kf != YamenKF.KF)
		{
			battleBak = RecordManager.rec.yamenMap.battle;
			gvgbattleBak = null;
		}
		else
		{
			gvgbattleBak = RecordManager.rec.gvgMap.battle;
			battleBak = null;
		}

		// 初始化请求
		YamenHandler handle = new YamenHandler(YamenHandler.Module.battle,
			enemyHero[id].YamenHero.heroId,
			string.Empty,
			string.Empty,
			string.Empty, (success, retBody) => {
				if (success)
				{
					// The return body is cast to the yamen or gvg type, which selects the matching
					// HandleBattleResult overload.
					if (CommonObjects.Inst.yamen.Component.kf == YamenKF.Yamen) {
					HandleBattleResult(id, (YamenHandler.class_RetBody_Battle_hx)retBody);
					}
					else {
					HandleBattleResult(id, (YamenHandler.class_gvgRetBody_Battle_hx)retBody);
					}
				}
			});

		handle.func_Send_hx();

        if (CommonObjects.Inst.yamen.Component.kf != YamenKF.KF)
		{
			// These two values are read later by HandleBattleResult and the result coroutines for
			// damage numbers and the slider start.
			playerHP = battleBak.selfInfo.less;
		}
		else
		{
			playerHP = gvgbattleBak.selfInfo.less;
		}
        enemyHP = enemyHero[id].YamenHero.Hp;
    }



/// <summary>
/// The streak passed to the panel is the backed-up successive plus one on a win and 0 on a loss. On
/// a loss the enemy figure is enemyHP minus Bhp (1000 - 400 = 600); on a win it is all of enemyHP.
/// The player figure is playerHP minus Ahp (800 - 500 = 300). The win or loss coroutine then
/// starts.
/// </summary>
private void HandleBattleResult(int id, YamenHandler.class_RetBody_Battle_hx battleRet)
	{
		int newStreak;
		string name;
		// Each attack sets its own backup and clears the other, so whichever backup is non-null
		// chooses where the old streak and name come from.
		if (battleBak != null)
		{
			newStreak = battleBak.successive + 1;
			name = battleBak.name;
		}
		else
		{
			newStreak = gvgbattleBak.successive + 1;
			name = gvgbattleBak.name;
		}

		battleResult.SetData(
			battleRet,
			(battleRet.isWin) ?
					enemyHP :
					(enemyHP - battleRet.Bhp),
			playerHP - battleRet.Ahp,
			name, () => {
				// In ChuShi mode the run ends. Otherwise a win opens the upgrade panel unless
				// skipUpgrade is on, and every third straight win opens the streak reward
				// (successive 5 gives newStreak 6). With skip on and no reward, enemies refresh
				// after showEnemyDelay. If a panel was opened, the refresh waits for its del. A
				// loss does nothing here.
				if (RecordManager.rec.yamenMap.yamenMode == YamenMode.ChuShi) {
					this.HandleBattleEnd(battleRet);
				}
				else {
				if (battleRet.isWin) {
					if (!upgrade.skipUpgrade.isOn) {
						upgrade.gameObject.SetActive(true);
					}

					if (newStreak % 3 == 0) {
						// 如果存在连胜
						this.ShowStreakReward();
					} else {
					// 如果没有，但存在升级，再等等
						if (upgrade.skipUpgrade.isOn) {
							// 如果没有请求升级，需要刷新对手
							delayRefreshEnemy = StartCoroutine(this.DelayRefreshEnemy());
						}
					}
				}
				}
			},
			(battleRet.isWin) ? newStreak : 0);

		// 在此演出
		if (battleRet.isWin)
		{
			StartCoroutine(this.BattleResultAnim(id, battleRet));
		}
		else
		{
			StartCoroutine(this.BattleResultAnim_Lose());
		}
    }
	
	/// <summary>
	/// Same flow as the yamen overload, but for a gvg return body; the ChuShi check reads gvgMap's
	/// mode.
	/// </summary>
	private void HandleBattleResult(int id, YamenHandler.class_gvgRetBody_Battle_hx battleRet)
	{
		int newStreak;
		string name;
		if (battleBak != null)
		{
			newStreak = battleBak.successive + 1;
			name = battleBak.name;
		}
		else
		{
			newStreak = gvgbattleBak.successive + 1;
			name = gvgbattleBak.name;
		}

		battleResult.SetData(
			battleRet,
			(battleRet.isWin) ?
					enemyHP :
					(enemyHP - battleRet.Bhp),
			playerHP - battleRet.Ahp,
			name, () => {
				if (RecordManager.rec.gvgMap.yamenMode == YamenMode.ChuShi) {
					this.HandleBattleEnd(battleRet);
				}
				else {
				if (battleRet.isWin) {
					if (!upgrade.skipUpgrade.isOn) {
						upgrade.gameObject.SetActive(true);
					}

					if (newStreak % 3 == 0) {
						// 如果存在连胜
						this.ShowStreakReward();
					} else {
					// 如果没有，但存在升级，再等等
						if (upgrade.skipUpgrade.isOn) {
							// 如果没有请求升级，需要刷新对手
							delayRefreshEnemy = StartCoroutine(this.DelayRefreshEnemy());
						}
					}
				}
				}
			},
			(battleRet.isWin) ? newStreak : 0);

		// 在此演出
		if (battleRet.isWin)
		{
			StartCoroutine(this.BattleResultAnim(id, battleRet));
		}
		else
		{
			StartCoroutine(this.BattleResultAnim_Lose());
		}
	}



	/// <summary>
	/// Hides every slot in the array, not just the first three that RefreshEnemyHero handles.
	/// </summary>
	private void HideAllEnemy()
	{
		for (int i = 0; i < enemyHero.Length; i++)
		{
			enemyHero[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Win sequence: mask on and hit effect on the target, then a wait of battleVFXDelay (2 s by
	/// default). The HP slider then moves from playerHP to Ahp over 0.5 s and the result panel
	/// shows. Finally the mask drops, the score refreshes and all enemy slots hide until the next
	/// roster refresh.
	/// </summary>
	private IEnumerator BattleResultAnim(int id, YamenHandler.class_RetBody_Battle_hx battleRet)
	{
		// 开启战斗遮罩
		battleMask.SetActive(true);
		// 攻击者演出
		enemyHero[id].ShowHitVFX();
		// 延迟
		yield return new WaitForSeconds(battleVFXDelay);
		// 受击者演出
		StartCoroutine(CommonFunctions.Inst.DecHPSlider(this.myHPSlider, playerHP, battleRet.Ahp, 0.5f));
		this.battleResult.gameObject.SetActive(true);
		// 关闭战斗遮罩
		battleMask.SetActive(false);
		RefreshScore();
		HideAllEnemy();
	}

	/// <summary>
	/// Same sequence as the yamen overload, using the gvg return body's Ahp.
	/// </summary>
	private IEnumerator BattleResultAnim(int id, YamenHandler.class_gvgRetBody_Battle_hx battleRet)
	{
		// 开启战斗遮罩
		battleMask.SetActive(true);
		// 攻击者演出
		enemyHero[id].ShowHitVFX();
		// 延迟
		yield return new WaitForSeconds(battleVFXDelay);
		// 受击者演出
		StartCoroutine(CommonFunctions.Inst.DecHPSlider(this.myHPSlider, playerHP, battleRet.Ahp, 0.5f));
		this.battleResult.gameObject.SetActive(true);
		// 关闭战斗遮罩
		battleMask.SetActive(false);
		RefreshScore();
		HideAllEnemy();
	}


	/// <summary>
	/// Loss sequence: failVFX shows, and after failVFXDelay the slider drains from playerHP to 0
	/// and the result panel shows. Enemy slots stay visible, and failVFX is hidden again only in
	/// OnEnable.
	/// </summary>
	private IEnumerator BattleResultAnim_Lose()
	{
		// 开启战斗遮罩
		battleMask.SetActive(true);
		failVFX.SetActive(true);

		// 延迟
		yield return new WaitForSeconds(failVFXDelay);
		// 受击者演出
		StartCoroutine(CommonFunctions.Inst.DecHPSlider(this.myHPSlider, playerHP, 0, 0.5f));
		this.battleResult.gameObject.SetActive(true);
		// 关闭战斗遮罩
		battleMask.SetActive(false);
		RefreshScore();
	}

	/// <summary>
	/// Called through the upgrade and streak reward panels' del. The refresh starts only when none
	/// of the three panels is active.
	/// </summary>
	public void CheckRefreshEnemy()
	{
		// 升级UI和连胜提示UI必须全部关掉才能进行更新
		if (!upgrade.gameObject.activeSelf
		&& !streakReward.gameObject.activeSelf
		&& !battleResult.gameObject.activeSelf)
		{
			delayRefreshEnemy = StartCoroutine(DelayRefreshEnemy());
		}
	}

	private IEnumerator DelayRefreshEnemy()
	{
		yield return new WaitForSeconds(showEnemyDelay);
		this.RefreshEnemyHero();
	}



	/// <summary>
	/// Opens the streak reward panel and sends its request at once.
	/// </summary>
	public void ShowStreakReward()
	{
		this.streakReward.gameObject.SetActive(true);
		this.streakReward.SendRequest();
	}

	/// <summary>
	/// Shows the end panel with the outcome, the backed-up hero id and name, and heroMap count
	/// minus heroSn. It then switches from the battle screen back to the main screen.
	/// </summary>
	private void HandleBattleEnd(YamenHandler.class_RetBody_Battle_hx battleRet)
	{
		if (battleBak != null)
		{
            CommonObjects.Inst.yamen.Component.battleEnd.Show(battleRet.isWin, battleBak.heroid, battleBak.name, battleBak.heroMap.Count - battleBak.heroSn);
		}
		else
		{
			CommonObjects.Inst.yamen.Component.battleEnd.Show(battleRet.isWin, gvgbattleBak.heroid, gvgbattleBak.name, gvgbattleBak.heroMap.Count - gvgbattleBak.heroSn);
		}
		CommonObjects.Inst.yamen.Component.battle.gameObject.SetActive(false);
        CommonObjects.Inst.yamen.Component.main.gameObject.SetActive(true);
	}

	private void HandleBattleEnd(YamenHandler.class_gvgRetBody_Battle_hx battleRet)
	{
		if (battleBak != null)
		{
            CommonObjects.Inst.yamen.Component.battleEnd.Show(battleRet.isWin, battleBak.heroid, battleBak.name, battleBak.heroMap.Count - battleBak.heroSn);
		}
		else
		{
			CommonObjects.Inst.yamen.Component.battleEnd.Show(battleRet.isWin, gvgbattleBak.heroid, gvgbattleBak.name, gvgbattleBak.heroMap.Count - gvgbattleBak.heroSn);
		}
		CommonObjects.Inst.yamen.Component.battle.gameObject.SetActive(false);
        CommonObjects.Inst.yamen.Component.main.gameObject.SetActive(true);
	}

	/// <summary>
	/// Hiding the battle object triggers OnDisable here, which restores the previous music.
	/// </summary>
	public void OnClick_Close()
	{
        CommonObjects.Inst.yamen.Component.main.gameObject.SetActive(true);
        CommonObjects.Inst.yamen.Component.battle.gameObject.SetActive(false);
	}

	public void OnClick_Upgrade()
	{
		this.upgrade.gameObject.SetActive(true);
	}

	/// <summary>
	/// True when the record's map exists and no store entry has value 1, so an empty store counts
	/// as available. False without a record or map. The gvg branch reads gvgMap.store.
	/// </summary>
	private bool IsUpgradeAvailable()
	{
		bool ret = false;
		if (RecordManager.rec != null)
		{
			if (CommonObjects.Inst.yamen.Component.kf != YamenKF.KF)
			{
				var yamenMap = RecordManager.rec.yamenMap;
				if (yamenMap != null)
				{
					ret = true;
					foreach (var entry in yamenMap.store)
					{
						if (entry.Value == 1)
						{
							ret = false;
							break;
						}
					}
				}
			}
			else
			{
				var yamenMap = RecordManager.rec.gvgMap;
				if (yamenMap != null)
				{
					ret = true;
					foreach (var entry in yamenMap.store)
					{
						if (entry.Value == 1)
						{
							ret = false;
							break;
						}
					}
				}
			}

		}
		return ret;
	}
}
