/*
 * One union store entry. SetData takes a store config entry and its purchase limit. Refresh works
 * out the remaining count from the per-entry purchases in LMMap.store and checks whether the union
 * level meets the unlock level. Refresh runs on enable, after SetData, after a successful buy, and
 * on RecordManager's union record change event, which TryInit subscribes once. Buying checks
 * remaining count, contribution and level locally before sending the request.
 */
using UnityEngine;
using M4u;
using XLua;

[Hotfix]
public class UnionStoreItemVC : M4uContextMonoBehaviour
{
	private bool inited;
	public RewardRiser rewardRiser;
	private class_Config_UnionStoreTable_hx.class_Entry_hx cfg;
	/// <summary>
	/// Purchase limit for this entry, passed in from UnionStoreVC.
	/// </summary>
	private int maxTimes;

	public ItemVM Item { set; get; }

	private M4uProperty<int> cost = new M4uProperty<int>();
	public int Cost
	{
		set { cost.Value = value; }
		get { return cost.Value; }
	}

	private M4uProperty<int> times = new M4uProperty<int>();
	public int Times
	{
		set { times.Value = value; }
		get { return times.Value; }
	}

	private M4uProperty<bool> levelEnough = new M4uProperty<bool>();
	public bool LevelEnough
	{
		set { levelEnough.Value = value; }
		get { return levelEnough.Value; }
	}

	private M4uProperty<int> unlockLevel = new M4uProperty<int>();
	public int UnlockLevel
	{
		set { unlockLevel.Value = value; }
		get { return unlockLevel.Value; }
	}

	private void TryInit()
	{
		if(!inited)
		{
			inited = true;
			Item = new ItemVM();
			RecordManager.Inst.onUnionRecardChange += Refresh;
		}
	}

	public void SetData(class_Config_UnionStoreTable_hx.class_Entry_hx _cfg, int _maxTimes)
	{
		TryInit();
		maxTimes = _maxTimes;
		cfg = _cfg;
		Item.SetData(cfg.item);
		Cost = cfg.cost;
		UnlockLevel = cfg.level;
		Refresh();
	}

	private void OnEnable()
	{
		Refresh();
	}

	private void Refresh()
	{
		// Before the first SetData there is no config, so enable and record events do nothing.
		if(cfg == null)
		{
			return;
		}
		int num = 0;
		if(RecordManager.rec.LMMap.store != null)
		{
			RecordManager.rec.LMMap.store.TryGetValue(cfg.id, out num);
		}
		// For a limit of 3 with 1 bought this gives 2; buying more than the limit gives 0, not a
		// negative count.
		Times = Mathf.Max(0, maxTimes - num);
		LevelEnough = RecordManager.Inst.unionBaseData.level >= cfg.level;
	}

	public void OnClick_Buy()
	{
		// Checks run in this order, so only the first failing reason is shown.
		if(Times <= 0)
		{
			MessageVC.Show("兑换次数已经用完");
		}
		else if(RecordManager.rec.LMMap.gx < Cost)
		{
			MessageVC.Show(string.Format("贡献不足，需要{0}贡献", Cost));
		}
		else if(RecordManager.Inst.unionBaseData.level < cfg.level)
		{
			MessageVC.Show("联盟等级不足");
		}
		else
		{
			DoBuy();
		}
	}

	private void DoBuy()
	{
		UnionHandler.Extension_StoreId ext = new UnionHandler.Extension_StoreId();
		ext.store_id = cfg.id;

		UnionHandler handler = new UnionHandler(UnionHandler.Module.store, ext, (bool success, object retBody) =>
		{
			if(success)
			{
				// Refresh reads LMMap.store, so the remaining count reflects whatever that record
				// holds when the callback runs.
				Refresh();
				MessageVC.Show("购买成功");
				rewardRiser.ClearItems();
				// The rising reward always shows one of cfg.item, without reading the response
				// body.
				rewardRiser.AddThing(new ThingGroup(cfg.item, 1));
				rewardRiser.Rise();
			}
		});
		handler.func_Send_hx();
	}

	public void OnClick_Detail()
	{
		CommonObjects.Inst.itemDetail.Component.gameObject.SetActive(true);
		// Uses the item id that ItemVM took from cfg.item in SetData.
		CommonObjects.Inst.itemDetail.Component.SetData(Item.itemId, 1);
	}
}
