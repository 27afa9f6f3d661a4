using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XLua;

/// <summary>
/// 临时属性加成 panel of the yamen battle: one YamenBoostVC per row of the boost table. One boost can
/// be bought per round; the map's store marks the one bought with 1.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class YamenUpgradeVC : MonoBehaviour
{
	public delegate void Delegate();

	// Called when the panel is closed.
	public Delegate del;

	// 胜利后跳过加成面板
	public Toggle skipUpgrade;

	public UIItemAlloter alloter;

	// 加成演出，依次为 1 血量, 2 暴击, 3 攻击
	public GameObject[] upgradeAnims;

	private void OnEnable()
	{
		for (int i = 0; i < upgradeAnims.Length; i++)
		{
			upgradeAnims[i].SetActive(false);
		}
		this.OnChange();
	}

	public void OnChange()
	{
		if (RecordManager.rec == null)
			return;

		Dictionary<string, int> store;
		if (CommonObjects.Inst.yamen.Component.kf == YamenKF.KF)
		{
			store = RecordManager.rec.gvgMap.store;
		}
		else
		{
			store = RecordManager.rec.yamenMap.store;
		}

		bool purchasedAny = false;
		foreach (var entry in store)
		{
			if (entry.Value == 1)
			{
				purchasedAny = true;
				break;
			}
		}

		alloter.ResetAllItems();
		foreach (var cfg in ConfigManager.Inst.config_YamenBoostTable.array)
		{
			int status;
			store.TryGetValue(cfg.id, out status);
			YamenBoostVC boost = alloter.MakeNewItemAndGetComponent<YamenBoostVC>();
			boost.SetData(cfg.id, !purchasedAny, status == 1);
		}
	}

	/// <summary>
	/// type as in the boost table: 1 HP, 2 crit, 3 attack. Restarts that boost's effect.
	/// </summary>
	public void PlayUpgradeAnim(int type)
	{
		int idx = type - 1;
		if (idx >= 0 && idx < upgradeAnims.Length)
		{
			upgradeAnims[idx].SetActive(false);
			upgradeAnims[idx].SetActive(true);
		}
	}

	/// <summary>
	/// Hides the panel before calling del: YamenBattleVC.CheckRefreshEnemy refreshes only once this
	/// panel is inactive.
	/// </summary>
	public void OnClick_Close()
	{
		gameObject.SetActive(false);
		if (del != null)
		{
			del();
		}
	}
}
